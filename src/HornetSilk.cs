/*
 * Reads, adds and spends silk through the silk buff's stack count. Changes happen only on the
 * server, so calls made on a client do nothing. SilkSkillDef lets a skill become ready only once
 * the body holds enough silk.
 */
using RoR2;
using UnityEngine.Networking;

namespace HornetMod.Survivors.Hornet
{
    // Silk is Hornet's resource, kept as stacks of the silk buff and capped at 9.
    public static class HornetSilk
    {
        public static int Get(CharacterBody body)
        {
            if (!body) return 0;
            return body.GetBuffCount(HornetBuffs.silkBuff);
        }

        public static void Add(CharacterBody body, int amount)
        {
            if (!NetworkServer.active || !body || amount <= 0) return;
            // Overflow is lost. For example, 8 silk plus 2 gives 9, not 10.
            var total = UnityEngine.Mathf.Min(Get(body) + amount, HornetStaticValues.silkMax);
            body.SetBuffCount(HornetBuffs.silkBuff.buffIndex, total);
        }

        public static bool TrySpend(CharacterBody body, int amount)
        {
            if (!NetworkServer.active || !body) return false;
            var current = Get(body);
            // Spending is all or nothing: with 3 silk, a cost of 4 fails and the count stays 3.
            if (current < amount) return false;
            body.SetBuffCount(HornetBuffs.silkBuff.buffIndex, current - amount);
            return true;
        }
    }

    public class SilkSkillDef : RoR2.Skills.SkillDef
    {
        public int silkCost = HornetStaticValues.silkSkillCost;

        public override bool IsReady([JetBrains.Annotations.NotNull] GenericSkill skillSlot)
        {
            // This only checks the count; nothing in this method takes the silkCost away.
            return base.IsReady(skillSlot) && HornetSilk.Get(skillSlot.characterBody) >= silkCost;
        }
    }
}

/*
 * Creates the five buffs the character relies on and registers each one through the shared content
 * helper. Silk serves as a counter, since HornetSilk reads and writes its stack count. The other
 * buffs act as timed markers for the parry and bind logic in HornetHooks.
 */
using RoR2;
using UnityEngine;

namespace HornetMod.Survivors.Hornet
{
    public static class HornetBuffs
    {
        public static BuffDef silkBuff;
        public static BuffDef parryStanceBuff; // active while the parry stance is held
        public static BuffDef parryTriggeredBuff; // short window after a parry
        public static BuffDef bindCooldownBuff;
        public static BuffDef bindingBuff;

        public static void Init(AssetBundle assetBundle)
        {
            // The icons come from the mod's own bundle, so the bundle must be loaded before this
            // runs.
            silkBuff = Modules.Content.CreateAndAddBuff("HornetSilkBuff", assetBundle.LoadAsset<Sprite>("texSilkIcon"), new Color(0.95f, 0.95f, 1f), true, false);
            parryStanceBuff = Modules.Content.CreateAndAddBuff("HornetParryStanceBuff", assetBundle.LoadAsset<Sprite>("texSpecialIcon"), Color.white, false, false);
            // The parry and binding markers are only checked by code, so isHidden keeps them off
            // the buff bar.
            parryStanceBuff.isHidden = true;
            parryTriggeredBuff = Modules.Content.CreateAndAddBuff("HornetParryTriggeredBuff", assetBundle.LoadAsset<Sprite>("texSpecialIcon"), Color.white, false, false);
            parryTriggeredBuff.isHidden = true;
            bindCooldownBuff = Modules.Content.CreateAndAddBuff("HornetBindCooldownBuff", assetBundle.LoadAsset<Sprite>("texPassiveIcon"), new Color(0.5f, 0.5f, 0.55f), false, true);
            // isCooldown marks this buff as the timer that blocks Bind from triggering again.
            bindCooldownBuff.isCooldown = true;
            bindingBuff = Modules.Content.CreateAndAddBuff("HornetBindingBuff", assetBundle.LoadAsset<Sprite>("texPassiveIcon"), Color.white, false, false);
            bindingBuff.isHidden = true;
        }
    }
}

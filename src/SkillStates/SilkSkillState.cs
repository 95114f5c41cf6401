using EntityStates;
using HornetMod.Survivors.Hornet;
using RoR2;
using UnityEngine.Networking;

namespace HornetMod.Survivors.Hornet.SkillStates
{
    // Base for the silk skills. Each one costs 4 silk.
    public abstract class SilkSkillState : BaseSkillState
    {
        // Live damage multiplier: the Shaman crest makes every silk skill hit 30% harder.
        protected float SilkDamageMultiplier { get; private set; } = 1f;

        protected virtual int SilkCost => HornetStaticValues.silkSkillCost;

        public override void OnEnter()
        {
            base.OnEnter();

            if (NetworkServer.active)
            {
                HornetSilk.TrySpend(this.characterBody, this.SilkCost);
            }

            if (this.skillLocator && this.skillLocator.primary
                && this.skillLocator.primary.skillDef == HornetSurvivor.shamanSkillDef)
            {
                this.SilkDamageMultiplier = 1.3f;
            }

            HornetSounds.Play("Play_Hornet_SkillVoice", this.gameObject);
        }

        public override InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.PrioritySkill;
    }
}

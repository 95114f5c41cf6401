using EntityStates;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace HornetMod.Survivors.Hornet.SkillStates
{
    // parry stance: a short timed stance buff slows Hornet down; if the parry triggers while
    // in the stance, the counter dash takes over, otherwise the stance ends after 0.5 s
    public class CrossStitch : SilkSkillState
    {
        public override void OnEnter()
        {
            base.OnEnter();

            HornetSounds.Play("Play_Hornet_Parry", gameObject);
            PlayAnimation("FullBody, Override", "ParryStance");

            if (NetworkServer.active)
            {
                characterBody.AddTimedBuff(HornetBuffs.parryStanceBuff, HornetStaticValues.crossStitchParryWindow);
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (characterMotor) characterMotor.velocity *= 0.8f;

            if (isAuthority)
            {
                if (characterBody.HasBuff(HornetBuffs.parryTriggeredBuff))
                {
                    outer.SetNextState(new CrossStitchCounter { SilkBonus = SilkDamageMultiplier });
                    return;
                }
                if (fixedAge >= 0.5f)
                {
                    outer.SetNextStateToMain();
                }
            }
        }

        public override void OnExit()
        {
            if (NetworkServer.active)
            {
                characterBody.ClearTimedBuffs(HornetBuffs.parryStanceBuff);
            }

            base.OnExit();
        }
    }
}

/*
 * Runs the parry counter. On entry the server clears the parry trigger buff and grants hidden
 * invincibility, and the aim direction is fixed for the dash. Each physics step drives the body
 * along that direction at 40 units per second while the authority fires an overlap cut. At 0.175 s
 * a fresh attack replaces the first, so targets already hit can be struck once more. When the
 * invincibility window ends, the body is slowed and the state returns to main. Direction and
 * SilkBonus are serialized so other peers replay the same dash and damage.
 */
using EntityStates;
using HornetMod.Survivors.Hornet;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.Networking;

namespace HornetMod.Survivors.Hornet.SkillStates
{
    // The parry counter: a wide dashing cut, struck twice, with brief invincibility.
    public class CrossStitchCounter : BaseSkillState
    {
        /// <summary>
        /// The state lasts exactly as long as the invincibility buff, so the protection and the
        /// dash end together.
        /// </summary>
        private const float duration = HornetStaticValues.crossStitchInvulnerability;

        private Vector3 direction;
        private OverlapAttack attack;
        private bool secondCutDone;

        /// <summary>
        /// Multiplies cut damage and defaults to 1. It is read each time a cut is built, starting
        /// in OnEnter, and it is sent with the state over the network.
        /// </summary>
        public float SilkBonus = 1f;

        public override void OnEnter()
        {
            base.OnEnter();
            HornetSounds.Play("Play_Hornet_ParryClash", this.gameObject);
            this.PlayAnimation("FullBody, Override", "CrossStitch");

            if (NetworkServer.active)
            {
                base.characterBody.ClearTimedBuffs(HornetBuffs.parryTriggeredBuff);
                base.characterBody.AddTimedBuff(RoR2.RoR2Content.Buffs.HiddenInvincibility, duration);
            }

            this.direction = base.inputBank ? base.inputBank.aimDirection : base.transform.forward;
            this.attack = this.NewCut();
        }

        /// <summary>
        /// Builds a new OverlapAttack with an empty hit list, which is what lets the second cut hit
        /// the same targets again. Damage is 4.5 × SilkBonus × damage stat, for example 4.5 × 1 ×
        /// 12 = 54. Crit is rolled separately for each cut.
        /// </summary>
        private OverlapAttack NewCut() => new OverlapAttack
        {
            attacker = this.gameObject,
            inflictor = this.gameObject,
            teamIndex = base.GetTeam(),
            damage = 4.5f * SilkBonus * base.damageStat,
            procCoefficient = 1f,
            hitEffectPrefab = HornetAssets.needleHitEffect,
            hitBoxGroup = base.FindHitBoxGroup("WideGroup"),
            isCrit = base.RollCrit(),
            damageType = RoR2.DamageType.Stun1s,
        };

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Force the dash onward.
            if (base.characterMotor)
            {
                base.characterMotor.Motor.ForceUnground(0.1f);
                // Velocity is overwritten every step, so gravity and movement input have no effect
                // during the dash.
                base.characterMotor.velocity = this.direction * 40f;
            }

            if (!base.isAuthority)
            {
                return;
            }

            if (!this.secondCutDone && base.fixedAge >= 0.175f)
            {
                this.secondCutDone = true;
                this.attack = this.NewCut();
                if (HornetAssets.needleWideSwingEffect)
                {
                    EffectManager.SimpleEffect(HornetAssets.needleWideSwingEffect, base.transform.position, Util.QuaternionSafeLookRotation(this.direction), true);
                }
            }

            // Fires on every authority step; the attack's own hit list stops the same cut from
            // striking a target twice.
            this.attack.Fire();

            if (base.fixedAge >= duration)
            {
                if (base.characterMotor)
                {
                    // Leaves a small carry-over speed of 5 along the dash instead of the full 40.
                    base.characterMotor.velocity = this.direction * 5f;
                }
                this.outer.SetNextStateToMain();
            }
        }

        /// <summary>
        /// Only death can interrupt the counter.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.Death;

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(this.direction);
            writer.Write(this.SilkBonus);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            this.direction = reader.ReadVector3();
            this.SilkBonus = reader.ReadSingle();
        }
    }
}

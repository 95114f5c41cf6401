/*
 * A silk skill that slows the body and keeps it from falling while it pulses blasts around its
 * core. The duration starts at threadStormDuration and, while the authority holds the key, grows
 * toward threadStormMaxDuration. Pulses repeat every tick interval divided by attack speed. The
 * first pulse fires on the first step because the timer starts at zero.
 */
using EntityStates;
using RoR2;
using UnityEngine;

namespace HornetMod.Survivors.Hornet.SkillStates
{
    // Thread Storm: spin the needle in a violent storm, pulsing damage around the player
    // in a large radius. Holding the button extends the storm.
    public class ThreadStorm : SilkSkillState
    {
        private float duration;
        private float tickTimer;

        public override void OnEnter()
        {
            base.OnEnter();

            this.duration = HornetStaticValues.threadStormDuration;
            this.PlayAnimation("FullBody, Override", "ThreadStorm");
            HornetSounds.Play("Play_Hornet_ThreadStorm", this.gameObject);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (base.characterMotor)
            {
                base.characterMotor.velocity *= 0.85f;
                // Vertical speed never drops below zero, so the body hovers instead of falling
                // while upward speed still decays.
                base.characterMotor.velocity.y = Mathf.Max(base.characterMotor.velocity.y, 0f);
            }

            if (base.isAuthority && base.IsKeyDownAuthority() && duration < HornetStaticValues.threadStormMaxDuration)
            {
                // Each held second adds threadStormExtend / threadStormTickInterval seconds. For
                // example, an extend of 0.1 with an interval of 0.25 adds 0.4 s per second held.
                duration = Mathf.Min(duration + HornetStaticValues.threadStormExtend * Time.fixedDeltaTime / HornetStaticValues.threadStormTickInterval, HornetStaticValues.threadStormMaxDuration);
            }

            tickTimer -= Time.fixedDeltaTime;
            if (tickTimer <= 0f)
            {
                // Adding to the timer instead of resetting it keeps pulses on schedule when a step
                // overshoots. For example, an interval of 0.5 at attack speed 2 pulses every 0.25
                // s.
                tickTimer += HornetStaticValues.threadStormTickInterval / this.attackSpeedStat;
                Tick();
            }

            if (base.isAuthority && base.fixedAge >= this.duration)
            {
                outer.SetNextStateToMain();
            }
        }

        // Clear the storm animation.
        public override void OnExit()
        {
            this.PlayAnimation("FullBody, Override", "BufferEmpty");
            base.OnExit();
        }

        private void Tick()
        {
            if (HornetAssets.threadStormEffect)
            {
                EffectManager.SimpleEffect(HornetAssets.threadStormEffect, base.transform.position,
                    Random.rotation, false);
            }

            // The effect shows on every peer; only the authority deals damage.
            if (!base.isAuthority)
            {
                return;
            }

            // With no force and no falloff, everyone within threadStormRadius takes equal damage
            // and no knockback.
            new BlastAttack
            {
                attacker = this.gameObject,
                inflictor = this.gameObject,
                teamIndex = base.GetTeam(),
                position = base.characterBody.corePosition,
                radius = HornetStaticValues.threadStormRadius,
                baseDamage = HornetStaticValues.threadStormDamageCoefficient * this.SilkDamageMultiplier * base.damageStat,
                procCoefficient = 0.5f,
                falloffModel = BlastAttack.FalloffModel.None,
                crit = base.RollCrit(),
                damageType = DamageType.Generic,
                baseForce = 0f,
                attackerFiltering = AttackerFiltering.NeverHitSelf,
            }.Fire();
        }
    }
}

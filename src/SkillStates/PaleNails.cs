/*
 * Holds two silk skills built on SilkSkillState, whose entry spends silk on the server and sets
 * SilkDamageMultiplier. Pale Nails plays a gesture and, at 40% of its attack-speed-scaled
 * duration, the authority throws paleNailsCount projectiles fanned 15° apart around the aim. Rune
 * Rage brakes the body and, on a timer, fires runeRageWaves waves of blasts at random spots around
 * the feet. Each spot is dropped onto the floor below when one is found. The state ends once the
 * interval after the last wave has passed.
 */
using EntityStates;
using RoR2;
using RoR2.Projectile;
using UnityEngine;

namespace HornetMod.Survivors.Hornet.SkillStates
{
    // Pale Nails (silk special): throw a fan of three silk-thorns.
    public class PaleNails : SilkSkillState
    {
        private const float baseDuration = 0.45f;
        private float duration;
        private bool hasFired;

        public override void OnEnter()
        {
            base.OnEnter();
            // For example, at attack speed 1.5 the throw lasts 0.45 / 1.5 = 0.3 s and fires at
            // 0.12 s.
            this.duration = baseDuration / this.attackSpeedStat;
            this.StartAimMode(this.duration + 0.5f);
            HornetSounds.Play("Play_Hornet_PaleNails", this.gameObject);
            this.PlayAnimation("Gesture, Override", "PaleNails", "Slash.playbackRate", this.duration);
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (!this.hasFired && base.fixedAge >= this.duration * 0.4f)
            {
                // The flag is set on every peer so the check passes only once, but only the
                // authority launches the projectiles.
                this.hasFired = true;
                if (base.isAuthority)
                {
                    this.Fire();
                }
            }

            if (base.isAuthority && base.fixedAge >= this.duration)
            {
                this.outer.SetNextStateToMain();
            }
        }

        private void Fire()
        {
            // Without a projectile asset nothing is thrown, and the state still runs to its end.
            if (!HornetAssets.paleNailProjectile)
            {
                return;
            }

            var aim = base.GetAimRay();
            for (int i = 0; i < HornetStaticValues.paleNailsCount; i++)
            {
                // The yaw offset is (i − 1) × 15° around the world up axis; with three nails that
                // gives −15°, 0° and +15°, with index 1 straight along the aim.
                Quaternion rot = Util.QuaternionSafeLookRotation(
                    Quaternion.AngleAxis((i - 1f) * 15f, Vector3.up) * aim.direction);

                // Nails start 0.6 units above the aim origin. Damage is coefficient × silk
                // multiplier × damage stat, with a force of 200.
                ProjectileManager.instance.FireProjectile(
                    HornetAssets.paleNailProjectile, aim.origin + Vector3.up * 0.6f, rot,
                    this.gameObject, HornetStaticValues.paleNailsDamageCoefficient * this.SilkDamageMultiplier * this.damageStat, 200f, base.RollCrit());
            }
        }
    }

    // Rune Rage: three waves of runic blasts scattered around the player.
    public class RuneRage : SilkSkillState
    {
        private int wavesFired;
        private float waveTimer;

        public override void OnEnter()
        {
            base.OnEnter();
            HornetSounds.Play("Play_Hornet_RuneRage", this.gameObject);
            this.PlayAnimation("FullBody, Override", "RuneRage");
            // The first wave fires 0.2 s after entry; later waves wait runeRageWaveInterval.
            this.waveTimer = 0.2f;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Keep the body braked while casting.
            if (base.characterMotor)
            {
                // Velocity is multiplied every step, so speed falls to 85% per step and to about
                // 4% after 20 steps.
                base.characterMotor.velocity *= 0.85f;
            }

            this.waveTimer -= Time.fixedDeltaTime;
            // Every peer counts waves so each tracks progress, but only the authority fires them.
            if (this.wavesFired < HornetStaticValues.runeRageWaves && this.waveTimer <= 0f)
            {
                this.waveTimer = HornetStaticValues.runeRageWaveInterval;
                this.wavesFired++;
                if (this.isAuthority)
                {
                    this.FireWave();
                }
            }

            // The state waits one more interval after the last wave before returning to main.
            if (this.isAuthority && this.wavesFired >= HornetStaticValues.runeRageWaves && this.waveTimer <= 0f)
            {
                this.outer.SetNextStateToMain();
            }
        }

        // One wave: four sparks at random spots around the player's feet, each dropped to the
        // floor beneath it.
        private void FireWave()
        {
            var origin = base.characterBody.footPosition;

            for (int i = 0; i < HornetStaticValues.runeRageBlastsPerWave; i++)
            {
                // Normalizing the random point keeps only its direction; the distance is drawn
                // separately between the minimum and maximum radius.
                var offset = Random.insideUnitCircle.normalized * Random.Range(HornetStaticValues.runeRageMinRadius, HornetStaticValues.runeRageMaxRadius);
                var point = origin + new Vector3(offset.x, 0f, offset.y);

                // Settle on the floor below the spark when there is one.
                if (Physics.Raycast(point + Vector3.up * 10f, Vector3.down, out var hit,
                    30f, LayerIndex.world.mask, QueryTriggerInteraction.Ignore))
                {
                    // The ray starts 10 units above the spark and reaches 30 down, so floors from
                    // 10 above to 20 below foot height are found. Otherwise the point stays at
                    // foot height.
                    point = hit.point;
                }

                if (HornetAssets.runeBlastEffect)
                {
                    EffectManager.SpawnEffect(HornetAssets.runeBlastEffect, new EffectData
                    {
                        origin = point,
                        scale = HornetStaticValues.runeRageBlastRadius, // match the blast radius
                    }, true);
                }

                // Each spark is a full-damage blast with no falloff, a proc coefficient of 0.7 and
                // a force of 300.
                new BlastAttack
                {
                    attacker = this.gameObject,
                    inflictor = this.gameObject,
                    teamIndex = base.GetTeam(),
                    position = point,
                    radius = HornetStaticValues.runeRageBlastRadius,
                    baseDamage = HornetStaticValues.runeRageDamageCoefficient * this.SilkDamageMultiplier * base.damageStat,
                    procCoefficient = 0.7f,
                    falloffModel = BlastAttack.FalloffModel.None,
                    crit = base.RollCrit(),
                    baseForce = 300f,
                    attackerFiltering = AttackerFiltering.NeverHitSelf,
                }.Fire();
            }
        }
    }
}

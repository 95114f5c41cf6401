/*
 * A silk skill that roots the body by zeroing its velocity on entry and on every step. At 30% of
 * its attack-speed-scaled duration it fires a single thick bullet along the aim. The stab sound
 * plays on every peer; only the authority applies recoil and fires the BulletAttack, which deals
 * flat damage out to silkSpearRange.
 */
using EntityStates;
using RoR2;
using UnityEngine;

namespace HornetMod.Survivors.Hornet.SkillStates
{
    // Silk Spear: stab forward with the needle, a wide strike with no damage falloff.
    public class SilkSpear : SilkSkillState
    {
        private const float baseDuration = 0.5f;
        /// <summary>
        /// For example, at attack speed 2 the stab lands at 0.5 / 2 × 0.3 = 0.075 s.
        /// </summary>
        private const float fireFraction = 0.3f;
        private float duration;
        private bool hasFired;

        public override void OnEnter()
        {
            base.OnEnter();

            this.duration = baseDuration / this.attackSpeedStat;
            this.StartAimMode(this.duration + 0.5f);
            this.PlayAnimation("Gesture, Override", "SilkSpear", "Slash.playbackRate", this.duration);

            if (base.characterMotor)
            {
                base.characterMotor.velocity = Vector3.zero;
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Hold still while stabbing.
            if (base.characterMotor)
            {
                base.characterMotor.velocity = Vector3.zero;
            }
            // The flag makes Fire run once per state on every peer, so the sound is heard
            // everywhere.
            if (!this.hasFired && base.fixedAge >= duration * fireFraction)
            {
                this.hasFired = true;
                Fire();
            }

            if (base.isAuthority && base.fixedAge >= this.duration)
            {
                outer.SetNextStateToMain();
            }
        }

        private void Fire()
        {
            HornetSounds.Play("Play_Hornet_SilkSpear", this.gameObject);

            if (!base.isAuthority)
            {
                return;
            }
            var aim = base.GetAimRay();

            // Recoil kicks the camera only for the player who fired.
            base.AddRecoil(-1f, -1.5f, -0.5f, 0.5f);

            // The stopper mask holds only world geometry, so bodies do not halt the bullet; its
            // radius widens the ray into a swept sphere.
            new BulletAttack
            {
                owner = this.gameObject,
                weapon = this.gameObject,
                origin = aim.origin,
                aimVector = aim.direction,
                damage = HornetStaticValues.silkSpearDamageCoefficient * this.SilkDamageMultiplier * this.damageStat,
                procCoefficient = 1f,
                force = 1500f,
                maxDistance = HornetStaticValues.silkSpearRange,
                radius = HornetStaticValues.silkSpearRadius,
                stopperMask = LayerIndex.world.mask,
                hitMask = LayerIndex.CommonMasks.bullet,
                isCrit = base.RollCrit(),
                falloffModel = BulletAttack.FalloffModel.None,
                tracerEffectPrefab = HornetAssets.silkSpearTracer,
                hitEffectPrefab = HornetAssets.needleHitEffect,
                smartCollision = true,
                muzzleName = "SwingCenter",
            }.Fire();
        }
    }
}

/*
 * Implements a grappling dash. On entry the authority raycasts along the aim, up to harpoonRange,
 * against world and precise entity layers. On a hit it stores a point 1.5 units short of the hit
 * point. Each physics step the authority flies the body toward that point at harpoonSpeed. It then
 * strikes with a 5-unit blast and ends once the next step would reach the point or
 * harpoonMaxDuration runs out. With no hit the state simply ends after 0.15 s. The target flag and
 * point are serialized so other peers receive the authority's result.
 */
using EntityStates;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.Networking;

namespace HornetMod.Survivors.Hornet.SkillStates
{
    // Hook the surface or target in view and fly straight there, striking on arrival.
    public class HarpoonDash : BaseSkillState
    {
        private Vector3 targetPoint;
        private bool hasTarget;
        private bool struck;

        public override void OnEnter()
        {
            base.OnEnter();

            HornetSounds.Play("Play_Hornet_Harpoon", this.gameObject);
            this.PlayAnimation("FullBody, Override", "Harpoon");

            if (base.isAuthority)
            {
                Ray aim = base.GetAimRay();
                // Triggers are ignored, so only solid world geometry and precise body colliders
                // can be hooked.
                int mask = LayerIndex.world.mask | LayerIndex.entityPrecise.mask;
                if (Physics.Raycast(aim, out RaycastHit hit, HornetStaticValues.harpoonRange, mask, QueryTriggerInteraction.Ignore))
                {
                    this.hasTarget = true;
                    // Backing off 1.5 units along the ray keeps the body from ending inside the
                    // surface or body it hooked.
                    this.targetPoint = hit.point - aim.direction * 1.5f;
                }
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            if (!base.isAuthority)
            {
                return;
            }

            // Nothing was in reach: end shortly.
            if (!this.hasTarget)
            {
                if (base.fixedAge >= 0.15f)
                {
                    this.outer.SetNextStateToMain();
                }
                return;
            }

            Vector3 offset = this.targetPoint - base.transform.position;
            // This is the distance covered in one step; for example a speed of 60 at a 0.02 s step
            // gives 1.2 units.
            float step = HornetStaticValues.harpoonSpeed * Time.fixedDeltaTime;

            // If the remaining distance fits within one step, moving again would overshoot, so the
            // body counts as arrived. The duration cap ends the flight when the distance never
            // closes.
            bool arrived = offset.magnitude <= step || base.fixedAge >= HornetStaticValues.harpoonMaxDuration;

            if (base.characterMotor)
            {
                base.characterMotor.Motor.ForceUnground(0.1f);
                // Velocity is recomputed from the current position every step, so the flight
                // corrects itself if the body is pushed off course.
                base.characterMotor.velocity = arrived ? Vector3.zero : offset.normalized * HornetStaticValues.harpoonSpeed;
            }

            if (arrived)
            {
                this.Strike();
                this.outer.SetNextStateToMain();
            }
        }

        private void Strike()
        {
            // The flag makes the blast fire at most once per state.
            if (this.struck)
            {
                return;
            }
            this.struck = true;

            if (HornetAssets.needleWideSwingEffect)
            {
                EffectManager.SimpleEffect(HornetAssets.needleWideSwingEffect, base.transform.position, base.transform.rotation, true);
            }

            // With no falloff, every enemy within 5 units of the core takes the full
            // harpoonDamageCoefficient × damage stat.
            new BlastAttack
            {
                attacker = this.gameObject,
                inflictor = this.gameObject,
                teamIndex = base.GetTeam(),
                position = base.characterBody.corePosition,
                radius = 5f,
                baseDamage = HornetStaticValues.harpoonDamageCoefficient * base.damageStat,
                procCoefficient = 1f,
                falloffModel = BlastAttack.FalloffModel.None,
                crit = base.RollCrit(),
                baseForce = 600f,
                attackerFiltering = AttackerFiltering.NeverHitSelf,
            }.Fire();

            // The harpoon carries you to the target; the strike is the follow-through.
            if (base.characterMotor)
            {
                // Replaces the zero arrival velocity with a small upward hop of 8.
                base.characterMotor.velocity = Vector3.up * 8f;
            }
        }

        public override void OnExit()
        {
            // Clears the full-body Harpoon clip so it does not carry into the next state.
            this.PlayAnimation("FullBody, Override", "BufferEmpty");
            base.OnExit();
        }

        public override InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.PrioritySkill;

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(this.hasTarget);
            writer.Write(this.targetPoint);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            this.hasTarget = reader.ReadBoolean();
            this.targetPoint = reader.ReadVector3();
        }
    }
}

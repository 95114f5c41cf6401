using EntityStates;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace HornetMod.Survivors.Hornet.SkillStates
{
    // The dash: on the ground it uses the movement input (or the body's facing); in the air
    // it follows the aim, unless the stick points away from it.
    public class SilkDash : BaseSkillState
    {
        private Vector3 dashDirection;
        private float speed;

        public override void OnEnter()
        {
            base.OnEnter();

            if (this.isAuthority)
            {
                this.dashDirection = this.PickDirection();
            }

            this.speed = this.moveSpeedStat * HornetStaticValues.dashSpeedCoefficient;
            this.PlayAnimation("FullBody, Override", "Dash", "Dash.playbackRate", HornetStaticValues.dashDuration);
            HornetSounds.Play("Play_Hornet_Dash", this.gameObject);
            if (HornetAssets.dashEffect)
            {
                EffectManager.SimpleEffect(HornetAssets.dashEffect, this.transform.position,
                    Util.QuaternionSafeLookRotation(this.dashDirection), false);
            }
        }

        private Vector3 PickDirection()
        {
            var input = base.inputBank ? base.inputBank.moveVector : Vector3.zero;
            var aim = base.inputBank ? base.inputBank.aimDirection : this.transform.forward;
            var facing = this.characterDirection ? this.characterDirection.forward : this.transform.forward;

            bool grounded = base.characterMotor && base.characterMotor.isGrounded;
            if (grounded)
            {
                // Ground dash: move input, otherwise the body's facing, kept flat.
                var ground = input.sqrMagnitude > 0.01f ? input : facing;
                ground.y = 0f;
                return ground.normalized;
            }

            // Aerial dash: follow the aim, unless the stick points away from it — then dash
            // along the stick's horizontal component.
            var flatAim = new Vector3(aim.x, 0f, aim.z).normalized;
            if (input.sqrMagnitude > 0.01f && Vector3.Dot(input.normalized, flatAim) < 0.7f)
            {
                return new Vector3(input.x, 0f, input.z).normalized;
            }
            return aim.normalized;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // Hold the dash speed; when aiming upward, break ground contact.
            if (base.characterMotor)
            {
                base.characterMotor.velocity = this.dashDirection * this.speed;
                if (this.dashDirection.y > 0.05f)
                {
                    base.characterMotor.Motor.ForceUnground(0.1f);
                }
            }

            // Face the horizontal dash direction.
            if (this.characterDirection && this.dashDirection.sqrMagnitude > 0.01f)
            {
                var planar = new Vector3(this.dashDirection.x, 0f, this.dashDirection.z);
                if (planar.sqrMagnitude > 0.01f)
                {
                    this.characterDirection.forward = planar.normalized;
                }
            }

            if (base.isAuthority && base.fixedAge >= HornetStaticValues.dashDuration)
            {
                this.outer.SetNextStateToMain();
            }
        }

        public override void OnExit()
        {
            // Carry a little of the dash into the next state, like Huntress' Blink.
            if (base.characterMotor)
            {
                base.characterMotor.velocity = this.dashDirection * this.moveSpeedStat * 1.2f;
            }
            base.OnExit();
        }

        public override InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.PrioritySkill;

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            writer.Write(this.dashDirection);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            this.dashDirection = reader.ReadVector3();
        }
    }
}

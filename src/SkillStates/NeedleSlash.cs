/*
 * Runs one needle swing whose damage, duration, hitbox and extras come from a CrestProfile that
 * each subclass supplies. OnEnter decides once whether the swing is a pogo, scales the duration by
 * attack speed, builds the OverlapAttack with silk-gain and optional leech damage types, and picks
 * the animation. Each FixedUpdate first serves any pending hitstop, then advances a private
 * stopwatch that drives the attack window, the multi-hit slices and the exit. An authority hit
 * either bounces a pogo upward or arms a hitstop that freezes velocity and playback until it
 * expires or the state exits. SteppedSkillDef sets swingIndex, which is serialized.
 */
using EntityStates;
using HornetMod.Survivors.Hornet;
using HornetMod.Survivors.Hornet.Components;
using R2API;
using RoR2;
using RoR2.Skills;
using UnityEngine;
using UnityEngine.Networking;

namespace HornetMod.Survivors.Hornet.SkillStates
{
    // The needle primary: each crest subclass supplies its own profile. Aiming sharply down
    // in the air turns the swing into a pogo that bounces off whatever it hits.
    public abstract class NeedleSlash : BaseSkillState, SteppedSkillDef.IStepSetter
    {
        /// <summary>
        /// The combo step is zero-based: step 0 plays Slash1, and step 2 also plays the extra
        /// attack voice.
        /// </summary>
        public int swingIndex;

        // Fractions of the duration when the attack goes live, and when it's over.
        private float attackStartFraction = 0.2f;
        /// <summary>
        /// Pogo swings close their window at 90% of the duration; normal swings close theirs at
        /// slashEndFraction, 50%.
        /// </summary>
        private const float attackEndFraction = 0.9f;
        private const float slashEndFraction = 0.5f;
        /// <summary>
        /// From this fraction on, any state may interrupt the swing, and a pogo bounce jumps the
        /// stopwatch to this point.
        /// </summary>
        private const float earlyExitFraction = 0.55f;

        // Hitstop: the whole action pauses the instant the needle connects, so each contact
        // reads as a deliberate chop.
        private const float hitStopDuration = 0.06f;

        /// <summary>
        /// Cached once in OnEnter, because each read of Profile builds a new instance.
        /// </summary>
        private CrestProfile profile;
        private OverlapAttack attack;
        private bool isPogo;
        private float duration;
        /// <summary>
        /// The state uses its own timer instead of fixedAge so the timer can stand still during
        /// hitstop and be pushed forward by a pogo bounce.
        /// </summary>
        private float stopwatch;
        private bool hasFired;
        /// <summary>
        /// Counts how many of the profile's hit slices have started. While it is zero, the attack
        /// fires even after the window has closed.
        /// </summary>
        private int ticksFired;
        private bool bounced;

        // Post-hit pause — mirrors BaseMeleeAttack's hitstop.
        private bool inHitPause;
        private float hitPauseTimer;
        private Vector3 storedVelocity;
        private BaseState.HitStopCachedState hitStopCachedState;
        private Animator animator;

        protected abstract CrestProfile Profile { get; }

        public override void OnEnter()
        {
            base.OnEnter();
            this.profile = this.Profile;
            this.animator = this.GetModelAnimator();

            // A pogo needs the body airborne and the aim's vertical component below the sine of
            // the threshold angle. For example, a threshold of -60° requires y < -0.866.
            this.isPogo = base.characterMotor && !base.characterMotor.isGrounded && base.inputBank
                && base.inputBank.aimDirection.y < Mathf.Sin(HornetStaticValues.pogoAimPitchThreshold * Mathf.Deg2Rad);
            // A pogo uses a fixed 0.35 s base. For example, a Reaper swing at attack speed 1.5
            // lasts 0.75 / 1.5 = 0.5 s.
            this.duration = (this.isPogo ? 0.35f : this.profile.baseDuration) / this.attackSpeedStat;
            if (this.isPogo)
            {
                // A pogo goes live almost at once, at 5% of its duration.
                this.attackStartFraction = 0.05f;
            }

            this.StartAimMode(0.5f + this.duration, false);

            this.attack = new OverlapAttack
            {
                damageType = DamageType.Generic,
                attacker = this.gameObject,
                inflictor = this.gameObject,
                teamIndex = base.GetTeam(),
                damage = (this.isPogo ? HornetStaticValues.pogoDamageCoefficient : this.profile.damageCoefficient) * this.damageStat,
                procCoefficient = 1f,
                hitEffectPrefab = HornetAssets.needleHitEffect,
                pushAwayForce = this.isPogo ? 0f : 300f,
                hitBoxGroup = base.FindHitBoxGroup(this.isPogo ? "DownSlashGroup" : this.profile.hitboxGroup),
                isCrit = Util.CheckRoll(this.critStat + this.profile.bonusCrit, base.characterBody.master),
            };

            // Every swing carries exactly one silk-gain type, using the double variant when the
            // profile sets doubleSilk; leech is added on top.
            DamageAPI.AddModdedDamageType(this.attack,
                this.profile.doubleSilk ? HornetHooks.silkGainDoubleDamageType : HornetHooks.silkGainDamageType);
            if (this.profile.leech)
            {
                DamageAPI.AddModdedDamageType(this.attack, HornetHooks.beastLeechDamageType);
            }

            if (this.isPogo)
            {
                base.PlayCrossfade("FullBody, Override", "DownSlash", "Slash.playbackRate", this.duration, 0.05f);
            }
            else
            {
                base.PlayCrossfade("Gesture, Override", "Slash" + (1 + this.swingIndex), "Slash.playbackRate", this.duration, 0.05f);
            }
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // ----- Hitstop: pin the body and freeze the animation until it elapses -----
            if (this.inHitPause)
            {
                // While paused, the stopwatch does not advance, so the attack window and the exit
                // are delayed by the length of the pause.
                this.hitPauseTimer -= Time.fixedDeltaTime;
                if (base.characterMotor)
                {
                    base.characterMotor.velocity = Vector3.zero;
                }
                if (this.animator)
                {
                    // A playback rate of zero freezes the clip; RemoveHitstop restores it from the
                    // cached state.
                    this.animator.SetFloat("Slash.playbackRate", 0f);
                }
                if (this.hitPauseTimer <= 0f)
                {
                    this.RemoveHitstop();
                }
                return;
            }

            this.stopwatch += Time.fixedDeltaTime;

            if (this.isPogo && !this.bounced && this.isAuthority && base.characterMotor && base.inputBank)
            {
                // Dive along the aim until the swing connects (see OnHitAuthority).
                base.characterMotor.velocity = base.inputBank.aimDirection.normalized * HornetStaticValues.pogoDiveSpeed;
            }

            // The attack window.
            var attackStart = this.duration * this.attackStartFraction;
            var attackEnd = this.duration * (this.isPogo ? attackEndFraction : slashEndFraction);

            // The profile's hits are spread evenly across the attack window.
            int tickCount = Mathf.Max(1, this.profile.hits);

            if (this.stopwatch >= attackStart && !this.hasFired)
            {
                this.hasFired = true;
                HornetSounds.PlayAttackSpeed("Play_Hornet_NeedleSwing", this.gameObject, this.attackSpeedStat);
                if (this.swingIndex == 2 || this.isPogo)
                {
                    HornetSounds.Play("Play_Hornet_Attack", this.gameObject);
                }

                var swingEffect = this.profile.wideSwing ? HornetAssets.needleWideSwingEffect : HornetAssets.needleSwingEffect;
                if (swingEffect)
                {
                    EffectManager.SimpleMuzzleFlash(swingEffect, this.gameObject, this.isPogo ? "SwingDown" : "SwingCenter", false);
                }
            }

            if (this.hasFired && this.isAuthority)
            {
                // Runs while inside the window, or once after it if no slice has fired yet, for
                // example when the window is shorter than a physics step.
                if (this.stopwatch < attackEnd || this.ticksFired == 0)
                {
                    // Finds which slice the stopwatch is in. With 3 hits over a window from 0.1 to
                    // 0.25 s, a stopwatch of 0.2 gives floor(0.1 / 0.15 × 3) = 2, the third slice.
                    // Min caps the result at the last slice, and the inner Max avoids dividing by
                    // a zero-length window.
                    int target = Mathf.Min(tickCount - 1,
                        Mathf.FloorToInt((this.stopwatch - attackStart) / Mathf.Max(attackEnd - attackStart, 0.001f) * tickCount));
                    if (target > this.ticksFired - 1)
                    {
                        // Clearing the ignore list when a new slice starts lets targets already
                        // struck be hit again; the first slice keeps the list as built.
                        if (this.ticksFired > 0)
                        {
                            this.attack.ResetIgnoredHealthComponents();
                        }
                        this.ticksFired = target + 1;
                    }

                    // Fire reports whether this call struck something, and that drives the bounce
                    // or the hitstop.
                    if (this.attack.Fire())
                    {
                        this.OnHitAuthority();
                    }
                }
            }

            if (this.isAuthority && this.stopwatch >= this.duration)
            {
                this.outer.SetNextStateToMain();
            }
        }

        private void OnHitAuthority()
        {
            // The contact hit-sound.
            HornetSounds.Play("Play_Hornet_NeedleHit", this.gameObject);

            if (this.isPogo)
            {
                // A Pogo: bounce upwards and cut the action short.
                if (!this.bounced && base.characterMotor)
                {
                    this.bounced = true;
                    // Only the vertical speed is replaced, so horizontal dive speed is kept;
                    // resetting jumpCount gives back the jumps already spent.
                    base.characterMotor.velocity.y = HornetStaticValues.pogoBounceVelocity;
                    base.characterMotor.jumpCount = 0;
                    // Moving the stopwatch ahead makes the swing interruptible at once and
                    // shortens what remains of it.
                    this.stopwatch = Mathf.Max(this.stopwatch, this.duration * earlyExitFraction);
                }
                return;
            }

            // Arm the hitstop; it's consumed on the next frame so the freeze lands cleanly.
            if (!this.inHitPause && base.characterMotor)
            {
                // Saved so the body picks up its earlier motion when the pause ends.
                this.storedVelocity = base.characterMotor.velocity;
                this.hitStopCachedState = this.CreateHitStopCachedState(base.characterMotor, this.animator, "Slash.playbackRate");
                // The pause scales with attack speed: 0.06 s at 1.0 and 0.03 s at 2.0.
                this.hitPauseTimer = hitStopDuration / this.attackSpeedStat;
                this.inHitPause = true;
            }
        }

        private void RemoveHitstop()
        {
            this.ConsumeHitStopCachedState(this.hitStopCachedState, base.characterMotor, this.animator);
            this.inHitPause = false;
            if (base.characterMotor)
            {
                base.characterMotor.velocity = this.storedVelocity;
            }
        }

        public override void OnExit()
        {
            // Never leave the body frozen if the state is interrupted mid-hitpause.
            if (this.inHitPause)
            {
                this.RemoveHitstop();
            }
            base.OnExit();
        }

        /// <summary>
        /// Uses Skill priority until 55% of the duration, then Any, so the tail of a swing can be
        /// cancelled by any state.
        /// </summary>
        public override InterruptPriority GetMinimumInterruptPriority() =>
            this.stopwatch >= this.duration * earlyExitFraction ? InterruptPriority.Any : InterruptPriority.Skill;

        public void SetStep(int i)
        {
            this.swingIndex = i;
        }

        public override void OnSerialize(NetworkWriter writer)
        {
            base.OnSerialize(writer);
            // Sent so other peers play the same step's clip and sounds.
            writer.Write(this.swingIndex);
        }

        public override void OnDeserialize(NetworkReader reader)
        {
            base.OnDeserialize(reader);
            this.swingIndex = reader.ReadInt32();
        }
    }

    // Hunter: the standard strike.
    public class HunterSlash : NeedleSlash
    {
        protected override CrestProfile Profile => new CrestProfile
        {
            damageCoefficient = HornetStaticValues.hunterDamageCoefficient, baseDuration = 0.45f, hitboxGroup = "NeedleGroup", hits = 1,
        };
    }

    // Reaper: a slower, wider cut that gains double silk.
    public class ReaperSlash : NeedleSlash
    {
        /// <summary>
        /// A wide hitbox group on a 0.75 s base, the slowest swing among these profiles.
        /// </summary>
        protected override CrestProfile Profile => new CrestProfile
        {
            damageCoefficient = HornetStaticValues.reaperDamageCoefficient, baseDuration = 0.75f, hitboxGroup = "WideGroup", hits = 1,
            doubleSilk = true, wideSwing = true,
        };
    }

    // Wanderer: quick, short cuts with extra crit chance.
    public class WandererSlash : NeedleSlash
    {
        /// <summary>
        /// A 0.28 s base, the quickest swing among these profiles.
        /// </summary>
        protected override CrestProfile Profile => new CrestProfile
        {
            damageCoefficient = HornetStaticValues.wandererDamageCoefficient, baseDuration = 0.28f, hitboxGroup = "ShortGroup", hits = 1,
            bonusCrit = HornetStaticValues.wandererBonusCritChance,
        };
    }

    // Beast: a wide cut that leeches health.
    public class BeastSlash : NeedleSlash
    {
        protected override CrestProfile Profile => new CrestProfile
        {
            damageCoefficient = HornetStaticValues.beastDamageCoefficient, baseDuration = 0.5f, hitboxGroup = "NeedleGroup", hits = 1,
            leech = true, wideSwing = true,
        };
    }

    // Witch: a longer reaching sweep.
    public class WitchSlash : NeedleSlash
    {
        protected override CrestProfile Profile => new CrestProfile
        {
            damageCoefficient = HornetStaticValues.witchDamageCoefficient, baseDuration = 0.55f, hitboxGroup = "LongGroup", hits = 1,
        };
    }

    // Architect: a three-hit sweep down the full reach.
    public class ArchitectSlash : NeedleSlash
    {
        /// <summary>
        /// The hit count comes from architectHits; when it is above 1, the slicing in FixedUpdate
        /// resets the ignore list between hits.
        /// </summary>
        protected override CrestProfile Profile => new CrestProfile
        {
            damageCoefficient = HornetStaticValues.architectDamageCoefficient, baseDuration = 0.5f, hitboxGroup = "LongGroup", hits = HornetStaticValues.architectHits,
        };
    }

    // Shaman: a lighter standard cut.
    public class ShamanSlash : NeedleSlash
    {
        protected override CrestProfile Profile => new CrestProfile
        {
            damageCoefficient = HornetStaticValues.shamanDamageCoefficient, baseDuration = 0.45f, hitboxGroup = "NeedleGroup", hits = 1,
        };
    }
}

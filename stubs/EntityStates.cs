// Stand-in for the game's entity states: the state lifecycle, the skill-state helpers the mod calls,
// the main body state that runs the skill whose button is pressed, and the idle and spawn states.
// Animation and aim calls are presentation and do nothing here.
using System;
using RoR2;
using UnityEngine;
using UnityEngine.Networking;

namespace EntityStates
{
    public enum InterruptPriority { Any, Skill, PrioritySkill, Pain, Frozen, Vehicle, Death }

    public struct SerializableEntityStateType
    {
        public Type stateType { get; }
        public SerializableEntityStateType(Type stateType) { this.stateType = stateType; }
        internal EntityState Instantiate() => (EntityState)Activator.CreateInstance(stateType);
    }

    public class EntityState
    {
        public EntityStateMachine outer;
        public float fixedAge;

        protected GameObject gameObject => outer.gameObject;
        protected Transform transform => outer.transform;
        /// <summary>
        /// Always true in this stub, unlike the game, which checks whether this client has
        /// authority over the object.
        /// </summary>
        protected bool isAuthority => true;
        protected CharacterBody characterBody => outer.GetComponent<CharacterBody>();
        protected CharacterMotor characterMotor => outer.GetComponent<CharacterMotor>();
        protected CharacterDirection characterDirection => outer.GetComponent<CharacterDirection>();
        protected InputBankTest inputBank => outer.GetComponent<InputBankTest>();
        protected SkillLocator skillLocator => outer.GetComponent<SkillLocator>();
        protected ModelLocator modelLocator => outer.GetComponent<ModelLocator>();

        public virtual void OnEnter() { }

        public virtual void OnExit() { }

        public virtual void FixedUpdate() => fixedAge += Time.fixedDeltaTime;

        public virtual InterruptPriority GetMinimumInterruptPriority() => InterruptPriority.Any;

        public virtual void OnSerialize(NetworkWriter writer) { }

        public virtual void OnDeserialize(NetworkReader reader) { }

        protected void PlayAnimation(string layerName, string animationStateName) { }

        protected void PlayAnimation(string layerName, string animationStateName, string playbackRateParam, float duration) { }

        protected void PlayCrossfade(string layerName, string animationStateName, string playbackRateParam, float duration, float crossfadeDuration) { }

        protected Animator GetModelAnimator() => modelLocator && modelLocator.modelTransform ? modelLocator.modelTransform.GetComponent<Animator>() : null;
    }

    public class BaseState : EntityState
    {
        public struct HitStopCachedState
        {
            public Vector3 characterVelocity;
        }

        protected float attackSpeedStat = 1f, damageStat, critStat, moveSpeedStat;

        public override void OnEnter()
        {
            base.OnEnter();
            if (!characterBody) return;
            attackSpeedStat = characterBody.attackSpeed;
            damageStat = characterBody.damage;
            critStat = characterBody.crit;
            moveSpeedStat = characterBody.moveSpeed;
        }

        protected Ray GetAimRay() => inputBank ? new Ray(inputBank.aimOrigin, inputBank.aimDirection) : new Ray(transform.position, transform.forward);

        protected TeamIndex GetTeam() => TeamComponent.GetObjectTeam(gameObject);

        protected bool RollCrit() => characterBody && Util.CheckRoll(critStat, characterBody.master);

        protected void StartAimMode(float duration = 2f, bool snap = false) { }

        protected void AddRecoil(float verticalMin, float verticalMax, float horizontalMin, float horizontalMax) { }

        protected HitBoxGroup FindHitBoxGroup(string groupName)
        {
            var model = modelLocator ? modelLocator.modelTransform : null;
            if (!model) return null;
            return Array.Find(model.GetComponentsInChildren<HitBoxGroup>(), g => g.groupName == groupName);
        }

        /// <summary>
        /// Only velocity is saved here; the game also keeps the animator's playback rate across the
        /// hit stop.
        /// </summary>
        protected HitStopCachedState CreateHitStopCachedState(CharacterMotor characterMotor, Animator animator, string playbackRateAnimationParameter) =>
            new HitStopCachedState { characterVelocity = characterMotor ? characterMotor.velocity : Vector3.zero };

        protected void ConsumeHitStopCachedState(HitStopCachedState hitStopCachedState, CharacterMotor characterMotor, Animator animator)
        {
            if (characterMotor) characterMotor.velocity = hitStopCachedState.characterVelocity;
        }
    }

    public class BaseSkillState : BaseState
    {
        public GenericSkill activatorSkillSlot { get; set; }

        // whether the button of the slot that started this state is still held
        protected bool IsKeyDownAuthority()
        {
            if (!skillLocator || !inputBank) return false;
            switch (skillLocator.FindSkillSlot(activatorSkillSlot))
            {
                case SkillSlot.Primary: return inputBank.skill1.down;
                case SkillSlot.Secondary: return inputBank.skill2.down;
                case SkillSlot.Utility: return inputBank.skill3.down;
                case SkillSlot.Special: return inputBank.skill4.down;
                default: return false;
            }
        }
    }

    public class Idle : EntityState { }

    // the spawn is over at once; the body goes to its main state
    public class SpawnTeleporterState : BaseState
    {
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            outer.SetNextStateToMain();
        }
    }

    // runs the skill whose button is pressed
    public class GenericCharacterMain : BaseState
    {
        /// <summary>
        /// Only skills are run here; the game's main state also moves the body, jumps and sprints.
        /// </summary>
        public override void FixedUpdate()
        {
            base.FixedUpdate();
            if (!inputBank || !skillLocator) return;
            if (inputBank.skill1.down && skillLocator.primary) skillLocator.primary.ExecuteIfReady();
            if (inputBank.skill2.down && skillLocator.secondary) skillLocator.secondary.ExecuteIfReady();
            if (inputBank.skill3.down && skillLocator.utility) skillLocator.utility.ExecuteIfReady();
            if (inputBank.skill4.down && skillLocator.special) skillLocator.special.ExecuteIfReady();
        }
    }
}

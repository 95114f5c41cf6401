/*
 * Gives skill states a timeline scaled by attack speed: subclasses supply a base duration and a
 * cast window as fractions of it, and override OnCastEnter, OnCastFixedUpdate and OnCastExit to
 * act inside that window.
 */
using EntityStates;

namespace HornetMod.Modules.BaseStates
{
    // a skill state on a timer: the cast runs from the start fraction to the end fraction of the
    // duration, and the state ends at the full duration
    public abstract class BaseTimedSkillState : BaseSkillState
    {
        public abstract float TimedBaseDuration { get; }
        public virtual float TimedBaseCastStartPercentTime => 0f;
        public virtual float TimedBaseCastEndPercentTime => 1f;

        protected float duration;
        protected float castStartTime;
        protected float castEndTime;
        protected bool hasFired;
        protected bool isFiring;

        public override void OnEnter()
        {
            base.OnEnter();

            // Attack speed shortens everything: a base duration of 1 at attack speed 2 gives 0.5,
            // and a start fraction of 0.4 then starts the cast at 0.2.
            duration = TimedBaseDuration / attackSpeedStat;
            castStartTime = TimedBaseCastStartPercentTime * duration;
            castEndTime = TimedBaseCastEndPercentTime * duration;
        }

        public override void FixedUpdate()
        {
            base.FixedUpdate();

            // hasFired limits OnCastEnter to one call per state, although fixedAge stays past the
            // start time.
            if (!hasFired && fixedAge >= castStartTime)
            {
                hasFired = true;
                isFiring = true;
                OnCastEnter();
            }

            if (isFiring)
            {
                OnCastFixedUpdate();
            }

            // Checked after the per-tick hook, so the tick that crosses the end time still gets
            // one OnCastFixedUpdate before OnCastExit.
            if (isFiring && fixedAge >= castEndTime)
            {
                isFiring = false;
                OnCastExit();
            }

            if (isAuthority && fixedAge >= duration)
            {
                outer.SetNextStateToMain();
            }
        }

        protected virtual void OnCastEnter() { }
        protected virtual void OnCastFixedUpdate() { }
        protected virtual void OnCastExit() { }
    }
}

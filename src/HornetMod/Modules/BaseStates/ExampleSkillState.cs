/*
 * Two skill states that only set timing values on the shared timed base state and leave every cast
 * hook empty. The first sets a 1.5 second duration with fractions 0.2 and 0.9, and the second sets
 * only the 0.2 fraction.
 */
using EntityStates;
using RoR2;
using UnityEngine;
using UnityEngine.AddressableAssets;

namespace HornetMod.Modules.BaseStates
{
    public class ExampleTimedSkillState : BaseTimedSkillState
    {
        public override float TimedBaseDuration => 1.5f;
        public override float TimedBaseCastStartPercentTime => 0.2f;
        public override float TimedBaseCastEndPercentTime => 0.9f;

        protected override void OnCastEnter()
        {
        }

        protected override void OnCastFixedUpdate()
        {
        }

        protected override void OnCastExit()
        {
        }
    }

    /// <summary>
    /// It does not override the end fraction, so it keeps whatever the base state defines.
    /// </summary>
    public class ExampleDelayedSkillState : BaseTimedSkillState
    {
        public override float TimedBaseDuration => 1.5f;
        public override float TimedBaseCastStartPercentTime => 0.2f;

        protected override void OnCastEnter()
        {
        }
    }
}

// Stand-in for the generated On.RoR2 hooks: hooks added to HealthComponent.TakeDamageProcess wrap the
// game's own damage processing, the last one added outermost.
using System.Collections.Generic;

namespace On.RoR2
{
    public static class HealthComponent
    {
        public delegate void orig_TakeDamageProcess(global::RoR2.HealthComponent self, global::RoR2.DamageInfo damageInfo);
        public delegate void hook_TakeDamageProcess(orig_TakeDamageProcess orig, global::RoR2.HealthComponent self, global::RoR2.DamageInfo damageInfo);

        private static readonly List<hook_TakeDamageProcess> hooks = new List<hook_TakeDamageProcess>();

        public static event hook_TakeDamageProcess TakeDamageProcess
        {
            add => hooks.Add(value);
            remove => hooks.Remove(value);
        }

        /// <summary>
        /// Hooks run only when TakeDamage calls Run here; real HookGen hooks detour the method for
        /// every caller.
        /// </summary>
        internal static void Run(global::RoR2.HealthComponent self, global::RoR2.DamageInfo damageInfo)
        {
            orig_TakeDamageProcess call = (s, d) => s.TakeDamageProcess(d);
            foreach (var hook in hooks)
            {
                var next = call;
                call = (s, d) => hook(next, s, d);
            }
            call(self, damageInfo);
        }
    }
}

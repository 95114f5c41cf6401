/*
 * Tuning numbers for the Hornet survivor, grouped as silk resource, bind healing, primary crest
 * attacks, pogo, silk skills and two larger skills. Each is a compile-time const, so C# copies the
 * value into every assembly that references it; after changing one, rebuild everything that uses
 * it.
 */
using UnityEngine;

namespace HornetMod.Survivors.Hornet {
    public static class HornetStaticValues {
        public const int silkMax = 9;
        /// <summary>
        /// With silkMax at 9, this cost allows two casts from full, leaving 1 silk.
        /// </summary>
        public const int silkSkillCost = 4;
        public const int silkPerHit = 1;

        public const float bindHealthThreshold = 0.35f;
        public const float bindHealFraction = 0.4f;
        public const float bindCooldown = 8f;

        // primary moves
        public const float hunterDamageCoefficient = 2.2f;
        public const float reaperDamageCoefficient = 3.4f;
        public const float wandererDamageCoefficient = 1.5f;
        /// <summary>
        /// This is in percentage points, so 25 means 25%, unlike the 0-to-1 fractions used for bind
        /// and leech.
        /// </summary>
        public const float wandererBonusCritChance = 25f;
        public const float beastDamageCoefficient = 2.4f;
        public const float beastLeechFraction = 0.1f;
        public const float witchDamageCoefficient = 2.6f;
        public const float architectDamageCoefficient = 0.9f;
        /// <summary>
        /// Three hits at 0.9 add up to a 2.7 damage coefficient in total.
        /// </summary>
        public const int architectHits = 3;
        public const float shamanDamageCoefficient = 1.8f;
        public const float shamanSilkSkillBonus = 0.3f;

        // pogo
        public const float pogoDamageCoefficient = 2.4f;
        public const float pogoBounceVelocity = 17f;
        public const float pogoAimPitchThreshold = -30f;
        public const float pogoDiveSpeed = 26f;

        // silk skills
        public const float silkSpearDamageCoefficient = 6f;
        public const float silkSpearRange = 35f;
        public const float silkSpearRadius = 1.5f;
        public const float threadStormDamageCoefficient = 1.4f;
        public const float threadStormRadius = 8f;
        public const float threadStormDuration = 1.2f;
        /// <summary>
        /// Starting from 1.2, extensions of 0.2 reach the 2 cap after four of them.
        /// </summary>
        public const float threadStormExtend = 0.2f;
        public const float threadStormMaxDuration = 2f;
        /// <summary>
        /// At 0.2 per tick, the base 1.2 duration gives six ticks and the 2 cap gives ten.
        /// </summary>
        public const float threadStormTickInterval = 0.2f;
        public const float dashDuration = 0.2f;
        public const float dashSpeedCoefficient = 6f;
        public const float harpoonRange = 45f;
        public const float harpoonSpeed = 70f;
        public const float harpoonMaxDuration = 0.6f;
        public const float harpoonDamageCoefficient = 3f;
        public const float crossStitchParryWindow = 0.4f;
        public const float crossStitchInvulnerability = 0.35f;
        public const float crossStitchDamageCoefficient = 9f;
        public const float crossStitchDashDistance = 14f;

        /// <summary>
        /// Three waves of four blasts make twelve blasts, with the waves 0.3 apart.
        /// </summary>
        public const int runeRageWaves = 3;
        public const int runeRageBlastsPerWave = 4;
        public const float runeRageWaveInterval = 0.3f;
        /// <summary>
        /// The min and max radii bound a band 9 units wide.
        /// </summary>
        public const float runeRageMinRadius = 7f;
        public const float runeRageMaxRadius = 16f;
        public const float runeRageBlastRadius = 5f;
        public const float runeRageDamageCoefficient = 3.5f;
        public const int paleNailsCount = 3;
        public const float paleNailsDamageCoefficient = 4.5f;
    }
}

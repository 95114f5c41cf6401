using HornetMod.Modules.Achievements;
using HornetMod.Modules.Characters;
using RoR2;
using System;

namespace HornetMod.Survivors.Hornet.Achievements
{
    // automatically creates an unlock condition based on this class
    [RegisterAchievement("ZALRIVO_HORNET_masteryAchievement", "ZALRIVO_HORNET_masteryUnlockable", null, 10, null)]
    public class HornetMasteryAchievement : BaseMasteryAchievement
    {
        // the run's difficulty coefficient has to be at least this
        public override float RequiredDifficultyCoefficient => 3;
        // the body that has to be played
        public override String RequiredCharacterBody => CharacterBase<HornetSurvivor>.instance.bodyName;

        public const string identifier = "ZALRIVO_HORNET_masteryAchievement";
        public const string unlockableIdentifier = "ZALRIVO_HORNET_masteryUnlockable";
    }
}

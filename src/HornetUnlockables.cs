/*
 * Creates the mastery skin unlockable, keyed by HORNET_PREFIX + "masteryUnlockable" and named by
 * the mastery achievement token that HornetTokens fills in. Its icon is loaded from the survivor's
 * asset bundle. characterUnlockableDef keeps its null initializer.
 */
using HornetMod.Modules.Characters;
using RoR2;
using RoR2.Achievements;
using UnityEngine;
using R2API;

namespace HornetMod.Survivors.Hornet
{
    public static class HornetUnlockables
    {
        public static UnlockableDef characterUnlockableDef = null;
        public static UnlockableDef masterySkinUnlockableDef = null;

        public static void Init()
        {
            masterySkinUnlockableDef = Modules.Content.CreateAndAddUnlockbleDef(HornetSurvivor.HORNET_PREFIX + "masteryUnlockable", Modules.Tokens.GetAchievementNameToken(HornetSurvivor.HORNET_PREFIX + "masteryAchievement"), CharacterBase<HornetSurvivor>.instance.assetBundle.LoadAsset<Sprite>("texMasteryAchievement"));
        }
    }
}

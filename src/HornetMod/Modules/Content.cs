/*
 * Wraps R2API's ContentAddition so the bodies, masters, projectiles, skills, families, entity
 * states, survivors, unlockables and buffs the mod makes are registered through one class. The
 * Create methods also build the ScriptableObject and fill its fields before registering it.
 */
using System;
using R2API;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace HornetMod.Modules
{
    // every piece the mod adds is handed to the game through here
    internal static class Content
    {
        internal static void AddCharacterBodyPrefab(GameObject bodyPrefab) => ContentAddition.AddBody(bodyPrefab);

        internal static void AddMasterPrefab(GameObject masterPrefab) => ContentAddition.AddMaster(masterPrefab);

        internal static void AddProjectilePrefab(GameObject projectilePrefab) => ContentAddition.AddProjectile(projectilePrefab);

        internal static void AddSkillDef(SkillDef skillDef) => ContentAddition.AddSkillDef(skillDef);

        internal static void AddSkillFamily(SkillFamily skillFamily) => ContentAddition.AddSkillFamily(skillFamily);

        /// <summary>
        /// ContentAddition's out flag, which tells whether the state was added, is discarded.
        /// </summary>
        internal static void AddEntityState(Type entityState) => ContentAddition.AddEntityState(entityState, out _);

        internal static void CreateSurvivor(GameObject bodyPrefab, GameObject displayPrefab, Color charColor, string tokenPrefix, UnlockableDef unlockableDef, float sortPosition)
        {
            SurvivorDef survivorDef = ScriptableObject.CreateInstance<SurvivorDef>();
            survivorDef.bodyPrefab = bodyPrefab;
            survivorDef.displayPrefab = displayPrefab;
            survivorDef.primaryColor = charColor;
            // The survivor's name is the body's name with "Body" removed, so HornetBody gives
            // Hornet; every occurrence is removed, not only a trailing one.
            survivorDef.cachedName = bodyPrefab.name.Replace("Body", "");
            // All four text tokens share the prefix: with prefix HORNET_, the name token is
            // HORNET_NAME and the failure outro is HORNET_OUTRO_FAILURE.
            survivorDef.displayNameToken = tokenPrefix + "NAME";
            survivorDef.descriptionToken = tokenPrefix + "DESCRIPTION";
            survivorDef.outroFlavorToken = tokenPrefix + "OUTRO_FLAVOR";
            survivorDef.mainEndingEscapeFailureFlavorToken = tokenPrefix + "OUTRO_FAILURE";
            survivorDef.desiredSortPosition = sortPosition;
            survivorDef.unlockableDef = unlockableDef;

            ContentAddition.AddSurvivorDef(survivorDef);
        }

        internal static UnlockableDef CreateAndAddUnlockbleDef(string identifier, string nameToken, Sprite achievementIcon)
        {
            UnlockableDef unlockableDef = ScriptableObject.CreateInstance<UnlockableDef>();
            // The identifier becomes the unlockable's cached name; the def is returned so callers
            // can attach it, for example through CreateSurvivor's unlockableDef.
            unlockableDef.cachedName = identifier;
            unlockableDef.nameToken = nameToken;
            unlockableDef.achievementIcon = achievementIcon;

            ContentAddition.AddUnlockableDef(unlockableDef);
            return unlockableDef;
        }

        internal static BuffDef CreateAndAddBuff(string buffName, Sprite buffIcon, Color buffColor, bool canStack, bool isDebuff)
        {
            BuffDef buffDef = ScriptableObject.CreateInstance<BuffDef>();
            buffDef.name = buffName;
            buffDef.buffColor = buffColor;
            buffDef.canStack = canStack;
            buffDef.isDebuff = isDebuff;
            buffDef.iconSprite = buffIcon;

            ContentAddition.AddBuffDef(buffDef);
            return buffDef;
        }
    }
}

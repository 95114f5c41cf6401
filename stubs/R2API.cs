// Stand-in for R2API: damage types that are really reserved and carried from an attack to its
// DamageInfo, tokens kept per language, sound banks kept, and the content the mod registers, kept
// in lists that the game (and its catalogs) reads. Buffs get their index when they are added.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace R2API
{
    public static class DamageAPI
    {
        public enum ModdedDamageType { }

        private static int reserved;
        private static readonly ConditionalWeakTable<object, HashSet<ModdedDamageType>> carried = new ConditionalWeakTable<object, HashSet<ModdedDamageType>>();

        public static ModdedDamageType ReserveDamageType() => (ModdedDamageType)reserved++;

        public static void AddModdedDamageType(OverlapAttack overlapAttack, ModdedDamageType moddedDamageType) => carried.GetOrCreateValue(overlapAttack).Add(moddedDamageType);

        public static bool HasModdedDamageType(DamageInfo damageInfo, ModdedDamageType moddedDamageType) =>
            carried.TryGetValue(damageInfo, out var types) && types.Contains(moddedDamageType);

        internal static void CopyModdedDamageTypes(object from, DamageInfo to)
        {
            if (carried.TryGetValue(from, out var types)) carried.GetOrCreateValue(to).UnionWith(types);
        }
    }

    public static class LanguageAPI
    {
        private static readonly Dictionary<string, Dictionary<string, string>> languages = new Dictionary<string, Dictionary<string, string>>();

        // a token added without a language holds for every language that has no text of its own
        public static void Add(string key, string value) => Add(key, value, "generic");

        public static void Add(string key, string value, string language)
        {
            if (!languages.TryGetValue(language, out var tokens)) languages[language] = tokens = new Dictionary<string, string>();
            tokens[key] = value;
        }

        internal static string Lookup(string token, string language)
        {
            if (languages.TryGetValue(language, out var tokens) && tokens.TryGetValue(token, out var text)) return text;
            return languages.TryGetValue("generic", out tokens) && tokens.TryGetValue(token, out text) ? text : token;
        }
    }

    public static class SoundAPI
    {
        public static class SoundBanks
        {
            public static readonly List<byte[]> banks = new List<byte[]>();

            /// <summary>
            /// Only keeps the bytes and returns the bank count, 1 for the first; R2API loads the
            /// bank into Wwise and returns its ID.
            /// </summary>
            public static uint Add(byte[] bank)
            {
                banks.Add(bank);
                return (uint)banks.Count;
            }
        }
    }

    public static class PrefabAPI
    {
        // a copy of the whole hierarchy that stays a prefab, out of the scene
        public static GameObject InstantiateClone(GameObject g, string nameToSet, bool registerNetwork = true)
        {
            var clone = UnityEngine.Scene.Clone(g);
            clone.name = nameToSet;
            return clone;
        }
    }

    public static class ContentAddition
    {
        public static readonly List<GameObject> bodies = new List<GameObject>(), masters = new List<GameObject>(), projectiles = new List<GameObject>(), effects = new List<GameObject>();
        public static readonly List<SurvivorDef> survivors = new List<SurvivorDef>();
        public static readonly List<SkillDef> skillDefs = new List<SkillDef>();
        public static readonly List<SkillFamily> skillFamilies = new List<SkillFamily>();
        public static readonly List<Type> entityStates = new List<Type>();
        public static readonly List<BuffDef> buffs = new List<BuffDef>();
        public static readonly List<UnlockableDef> unlockables = new List<UnlockableDef>();

        public static bool AddBody(GameObject bodyPrefab)
        {
            // The index is the number of bodies added before, 0 for the first; in the game
            // BodyCatalog assigns indices when it builds its catalog.
            bodyPrefab.GetComponent<CharacterBody>().bodyIndex = (BodyIndex)bodies.Count;
            bodies.Add(bodyPrefab);
            return true;
        }

        public static bool AddMaster(GameObject masterPrefab) { masters.Add(masterPrefab); return true; }
        public static bool AddProjectile(GameObject projectilePrefab) { projectiles.Add(projectilePrefab); return true; }
        public static bool AddEffect(GameObject effectPrefab) { effects.Add(effectPrefab); return true; }
        public static bool AddSurvivorDef(SurvivorDef survivorDef) { survivors.Add(survivorDef); return true; }
        public static bool AddSkillDef(SkillDef skillDef) { skillDefs.Add(skillDef); return true; }
        public static bool AddSkillFamily(SkillFamily skillFamily) { skillFamilies.Add(skillFamily); return true; }
        public static bool AddUnlockableDef(UnlockableDef unlockableDef) { unlockables.Add(unlockableDef); return true; }

        public static bool AddBuffDef(BuffDef buffDef)
        {
            buffs.Add(Register(buffDef));
            return true;
        }

        public static Type AddEntityState(Type entityStateType, out bool wasAdded)
        {
            wasAdded = !entityStates.Contains(entityStateType);
            if (wasAdded) entityStates.Add(entityStateType);
            return entityStateType;
        }

        // the game's catalog gives every buff, its own or a mod's, the next index
        private static int buffCount;

        internal static BuffDef Register(BuffDef buffDef)
        {
            buffDef.buffIndex = (BuffIndex)buffCount++;
            return buffDef;
        }
    }
}

using RoR2;
using RoR2.CharacterAI;
using R2API;
using UnityEngine;

namespace HornetMod.Survivors.Hornet
{
    // the AI master: a clone of a vanilla monster master that drives Hornet's body and her skills
    public static class HornetAI
    {
        public static void Init(GameObject bodyPrefab, string masterName)
        {
            GameObject master = PrefabAPI.InstantiateClone(LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterMasters/MercMonsterMaster"), masterName, true);
            master.GetComponent<CharacterMaster>().bodyPrefab = bodyPrefab;

            foreach (AISkillDriver driver in master.GetComponents<AISkillDriver>())
            {
                Object.DestroyImmediate(driver);
            }

            // the silk skills need silk, so each driver waits for its skill to be ready
            AddSkillDriver(master, "UseSpecial", SkillSlot.Special, 0f, 20f);
            AddSkillDriver(master, "UseSecondary", SkillSlot.Secondary, 0f, 30f);
            AddSkillDriver(master, "UseUtility", SkillSlot.Utility, 10f, 45f);
            AddSkillDriver(master, "SwingNeedle", SkillSlot.Primary, 0f, 6f);

            Modules.Content.AddMasterPrefab(master);
        }

        private static void AddSkillDriver(GameObject master, string customName, SkillSlot skillSlot, float minDistance, float maxDistance)
        {
            AISkillDriver driver = master.AddComponent<AISkillDriver>();
            driver.customName = customName;
            driver.skillSlot = skillSlot;
            driver.requireSkillReady = true;
            driver.minDistance = minDistance;
            driver.maxDistance = maxDistance;
        }
    }
}

/*
 * Builds skills the way the game's bodies hold them. Old GenericSkill slots are cleared. Each new
 * slot gets a fresh, empty SkillFamily that is registered and set on the SkillLocator. SkillDefs
 * made from a SkillDefInfo are then appended to a slot's family as variants. The add methods reach
 * the family through the locator, so the slot must already exist on that same prefab.
 */
using System.Linq;
using EntityStates;
using RoR2;
using RoR2.Skills;
using UnityEngine;

namespace HornetMod.Modules
{
    internal static class Skills
    {
        // removes the skill slots the cloned body came with
        internal static void ClearGenericSkills(GameObject targetPrefab)
        {
            // GetComponentsInChildren also reaches slots on child objects, unlike the root-only
            // search Prefabs uses for state machines.
            foreach (GenericSkill skill in targetPrefab.GetComponentsInChildren<GenericSkill>())
            {
                Object.DestroyImmediate(skill);
            }
        }

        // a new slot with an empty family of its own, set on the skill locator
        internal static GenericSkill CreateGenericSkillWithSkillFamily(GameObject targetPrefab, SkillSlot skillSlot)
        {
            SkillLocator skillLocator = targetPrefab.GetComponent<SkillLocator>();

            GenericSkill skill = targetPrefab.AddComponent<GenericSkill>();
            // The slot is named after its enum value, so the primary slot is named Primary.
            skill.skillName = skillSlot.ToString();

            SkillFamily newFamily = ScriptableObject.CreateInstance<SkillFamily>();
            // With a prefab named HornetBody, the primary's family is HornetBodyPrimaryFamily, so
            // each slot of a body gets a different family name.
            newFamily.name = targetPrefab.name + skillSlot + "Family";
            skill._skillFamily = newFamily;
            Content.AddSkillFamily(newFamily);

            // Only the four main slots are set on the locator; any other value leaves the slot
            // created but unassigned.
            switch (skillSlot)
            {
                case SkillSlot.Primary: skillLocator.primary = skill; break;
                case SkillSlot.Secondary: skillLocator.secondary = skill; break;
                case SkillSlot.Utility: skillLocator.utility = skill; break;
                case SkillSlot.Special: skillLocator.special = skill; break;
            }
            return skill;
        }

        internal static void AddPrimarySkills(GameObject targetPrefab, params SkillDef[] skillDefs) => AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().primary.skillFamily, skillDefs);
        internal static void AddSecondarySkills(GameObject targetPrefab, params SkillDef[] skillDefs) => AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().secondary.skillFamily, skillDefs);
        internal static void AddUtilitySkills(GameObject targetPrefab, params SkillDef[] skillDefs) => AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().utility.skillFamily, skillDefs);
        internal static void AddSpecialSkills(GameObject targetPrefab, params SkillDef[] skillDefs) => AddSkillsToFamily(targetPrefab.GetComponent<SkillLocator>().special.skillFamily, skillDefs);

        private static void AddSkillsToFamily(SkillFamily skillFamily, SkillDef[] skillDefs)
        {
            // Appends rather than replaces: calling AddPrimarySkills twice with one def each
            // leaves two variants, the first at index 0, and passing the same def twice adds it
            // twice.
            skillFamily.variants = skillFamily.variants.Concat(skillDefs.Select(skillDef => new SkillFamily.Variant { skillDef = skillDef })).ToArray();
        }

        internal static SkillDef CreateSkillDef(SkillDefInfo skillDefInfo) => CreateSkillDef<SkillDef>(skillDefInfo);

        internal static T CreateSkillDef<T>(SkillDefInfo skillDefInfo) where T : SkillDef, new()
        {
            // Only base SkillDef fields are copied below; any extra fields of a subclass T keep
            // their defaults.
            T skillDef = ScriptableObject.CreateInstance<T>();

            skillDef.skillName = skillDefInfo.skillName;
            skillDef.name = skillDefInfo.skillName;
            skillDef.skillNameToken = skillDefInfo.skillNameToken;
            skillDef.skillDescriptionToken = skillDefInfo.skillDescriptionToken;
            skillDef.icon = skillDefInfo.skillIcon;

            skillDef.activationState = skillDefInfo.activationState;
            skillDef.activationStateMachineName = skillDefInfo.activationStateMachineName;
            skillDef.interruptPriority = skillDefInfo.interruptPriority;

            // With the defaults of 1 max stock, 1 recharge stock and 1 consumed, each use spends
            // the single charge, and a recharge of baseRechargeInterval seconds restores it.
            skillDef.baseRechargeInterval = skillDefInfo.baseRechargeInterval;
            skillDef.baseMaxStock = skillDefInfo.baseMaxStock;
            skillDef.rechargeStock = skillDefInfo.rechargeStock;
            skillDef.requiredStock = skillDefInfo.requiredStock;
            skillDef.stockToConsume = skillDefInfo.stockToConsume;

            skillDef.fullRestockOnAssign = skillDefInfo.fullRestockOnAssign;
            skillDef.mustKeyPress = skillDefInfo.mustKeyPress;
            skillDef.isCombatSkill = skillDefInfo.isCombatSkill;
            skillDef.cancelSprintingOnActivation = skillDefInfo.cancelSprintingOnActivation;
            skillDef.forceSprintDuringState = skillDefInfo.forceSprintDuringState;

            // Each def is registered as it is made, even if it never joins a family.
            Content.AddSkillDef(skillDef);

            return skillDef;
        }
    }

    /// <summary>
    /// The field defaults describe a one-charge combat skill that cancels sprinting and refills on
    /// assignment; callers change only what differs.
    /// </summary>
    public class SkillDefInfo
    {
        public string skillName;
        public string skillNameToken;
        public string skillDescriptionToken;
        public Sprite skillIcon;

        public SerializableEntityStateType activationState;
        public string activationStateMachineName;
        public InterruptPriority interruptPriority = InterruptPriority.Any;

        public float baseRechargeInterval;
        public int baseMaxStock = 1;
        public int rechargeStock = 1;
        public int requiredStock = 1;
        public int stockToConsume = 1;

        public bool fullRestockOnAssign = true;
        public bool mustKeyPress;
        public bool isCombatSkill = true;
        public bool cancelSprintingOnActivation = true;
        public bool forceSprintDuringState;

        /// <summary>
        /// Leaves every field at its declared default.
        /// </summary>
        public SkillDefInfo() { }

        // a primary: no cooldown, no stock spent, interruptible by any skill; sprinting is kept only when agile
        public SkillDefInfo(string skillName, string skillNameToken, string skillDescriptionToken, Sprite skillIcon,
            SerializableEntityStateType activationState, string activationStateMachineName, bool agile)
        {
            this.skillName = skillName;
            this.skillNameToken = skillNameToken;
            this.skillDescriptionToken = skillDescriptionToken;
            this.skillIcon = skillIcon;
            this.activationState = activationState;
            this.activationStateMachineName = activationStateMachineName;
            this.interruptPriority = InterruptPriority.Any;

            this.baseRechargeInterval = 0f;
            // requiredStock 0 lets the skill fire with no stock, and stockToConsume 0 never spends
            // any, so the primary fires whenever its state allows.
            this.requiredStock = 0;
            this.stockToConsume = 0;

            this.cancelSprintingOnActivation = !agile;
        }
    }
}

/*
 * Defines the Hornet survivor on SurvivorBase: the fixed names for the asset bundle, body, master
 * and prefabs, the body stats, five material passes, and the skills, skin, hitboxes and AI that
 * InitializeCharacter builds. InitializeCharacter runs a fixed sequence: unlockables, then the
 * base character setup, then registration of states, tokens, assets and buffs, then state
 * machines, skills, skins, master and extra body setup, and finally hooks. The steps share the
 * bodyPrefab, prefabCharacterModel and assetBundle properties, which only this class and its bases
 * can set. The skill defs name the "Weapon" and "Body" machines that InitializeEntityStateMachines
 * adds.
 */
using HornetMod.Modules.Characters;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using RoR2;
using R2API;
using RoR2.Skills;
using HornetMod.Modules;
using HornetMod.Survivors.Hornet.Components;

namespace HornetMod.Survivors.Hornet
{
    public class HornetSurvivor : SurvivorBase<HornetSurvivor>
    {
        /// <summary>
        /// Every token and unlockable id starts with this prefix. HornetTokens builds keys from it,
        /// for example "ZALRIVO_HORNET_" + "NAME".
        /// </summary>
        public const string HORNET_PREFIX = "ZALRIVO_HORNET_";

        /// <summary>
        /// Each name is passed to AddHitboxGroup in CreateHitboxes, which registers a hitbox group
        /// under that name and a pivot named name + "Box", for example "NeedleGroupBox".
        /// </summary>
        public const string HitboxNeedle = "NeedleGroup";
        public const string HitboxWide = "WideGroup";
        public const string HitboxShort = "ShortGroup";
        public const string HitboxLong = "LongGroup";
        public const string HitboxDownSlash = "DownSlashGroup";
        /// <summary>
        /// Set to the Shaman crest's def in AddPrimarySkills. Because it is static, it holds
        /// whichever def was built last.
        /// </summary>
        public static SkillDef shamanSkillDef;

        private const int OutlineRendererIndex = 4; // black shadow outline, drawn in its own material pass

        public override string assetBundleName => "hornetbundle";
        public override string bodyName => "HornetBody";
        public override string masterName => "HornetMonsterMaster";
        public override string modelPrefabName => "mdlHornet";
        public override string displayPrefabName => "HornetDisplay";
        public override string survivorTokenPrefix => HORNET_PREFIX;

        /// <summary>
        /// Every read builds a new BodyInfo and loads the portrait from assetBundle, so the bundle
        /// must be loaded before this property is read. Base values: 100 health, 1 regen, 12
        /// damage, move speed 8 and two jumps.
        /// </summary>
        public override BodyInfo bodyInfo { get => new BodyInfo
        {
            bodyName = bodyName,
            bodyNameToken = HORNET_PREFIX + "NAME",
            subtitleNameToken = HORNET_PREFIX + "SUBTITLE",

            characterPortrait = assetBundle.LoadAsset<Texture>("texHornetIcon"),
            bodyColor = new Color(0.72f, 0.12f, 0.20f),

            sortPosition = 100f,

            crosshair = Asset.LoadCrosshair("Standard"),
            podPrefab = RoR2.LegacyResourcesAPI.Load<GameObject>("Prefabs/NetworkedObjects/SurvivorPod"),

            maxHealth = 100f,
            healthRegen = 1f,
            armor = 0f,

            damage = 12f,

            moveSpeed = 8f,

            jumpCount = 2,

            cameraParamsVerticalOffset = 1.4f,
            cameraParamsDepth = -11f
        }; }

        // five passes: the cloak, the shell, the black parts, the nail and the outline
        public override CustomRendererInfo[] customRendererInfos { get => new CustomRendererInfo[]
        {
            new CustomRendererInfo
            {
                // Index 4 in AdditionalBodySetup points at the fifth entry, OutlineModel, only if
                // the model's base renderer infos keep this same order.
                childName = "Model",
                material = Materials.LoadMaterial(assetBundle, "matHornetCloak"),
            },
            new CustomRendererInfo
            {
                childName = "ShellModel",
                material = Materials.LoadMaterial(assetBundle, "matHornetShell"),
            },
            new CustomRendererInfo
            {
                childName = "BlackModel",
                material = Materials.LoadMaterial(assetBundle, "matHornetBlack"),
            },
            new CustomRendererInfo
            {
                childName = "NailModel",
                material = Materials.LoadMaterial(assetBundle, "matHornetNail"),
            },
            new CustomRendererInfo
            {
                childName = "OutlineModel",
                material = Materials.LoadMaterial(assetBundle, "matHornetOutline"),
                ignoreOverlays = true,
            },
        }; }

        /// <summary>
        /// Comes from HornetUnlockables, whose Init assigns only the mastery def, so this field
        /// keeps its null initializer.
        /// </summary>
        public override UnlockableDef characterUnlockableDef => HornetUnlockables.characterUnlockableDef;

        /// <summary>
        /// A new HornetItemDisplays instance is created on each read.
        /// </summary>
        public override ItemDisplaysBase itemDisplays => new HornetItemDisplays();

        /// <summary>
        /// These properties have protected setters, so only this class and its bases assign them.
        /// Every step after base.InitializeCharacter reads them.
        /// </summary>
        public override GameObject bodyPrefab { get; protected set; }

        public override RoR2.CharacterBody prefabCharacterBody { get; protected set; }

        public override GameObject characterModelObject { get; protected set; }

        public override RoR2.CharacterModel prefabCharacterModel { get; protected set; }

        public override GameObject displayPrefab { get; protected set; }

        public override AssetBundle assetBundle { get; protected set; }

        /// <summary>
        /// Adds nothing beyond the base Initialize.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
        }

        public override void InitializeCharacter()
        {
            // Runs before base.InitializeCharacter. It reads assetBundle through
            // CharacterBase<HornetSurvivor>.instance, so that instance and its bundle must already
            // exist at this point.
            HornetUnlockables.Init();

            base.InitializeCharacter();

            // Content, tokens, assets and buffs are registered after the base setup has produced
            // the prefabs and before any skill def is built.
            HornetStates.Init();
            HornetTokens.Init();
            HornetAssets.Init(assetBundle);
            HornetBuffs.Init(assetBundle);

            // InitializeEntityStateMachines first clears the cloned body's machines, and
            // InitializeSkills first clears its generic skills, so both run before anything is
            // added to those slots.
            InitializeEntityStateMachines();
            InitializeSkills();
            InitializeSkins();
            InitializeCharacterMaster();
            AdditionalBodySetup();

            // Hooks are installed last, once the body prefab is complete.
            HornetHooks.Init();
        }

        private void AdditionalBodySetup()
        {
            // Passes false to SetCull for the material of the first renderer info.
            Materials.SetCull(prefabCharacterModel.baseRendererInfos[0].defaultMaterial, false);

            // outline pass: cull mode 2 and no shadow casting
            prefabCharacterModel.baseRendererInfos[OutlineRendererIndex].defaultMaterial.SetInt("_Cull", 2);
            prefabCharacterModel.baseRendererInfos[OutlineRendererIndex].defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;

            // Added to the body prefab, so every body spawned from it carries a HornetController.
            bodyPrefab.AddComponent<HornetController>();

            CreateHitboxes();
        }

        private void CreateHitboxes()
        {
            // The hitbox pivots and locator children are parented under the model object, not the
            // body root.
            GameObject model = prefabCharacterModel.gameObject;

            // May be null; in that case AddLocatorChild returns without adding anything.
            ChildLocator locator = model.GetComponent<ChildLocator>();

            // The pivot's scale is the box size, centred on its position. Needle: z centre 1.6
            // with depth 3.2 spans z 0 to 3.2. Wide, Short and Long also start at z 0 and reach
            // 3.6, 2.4 and 5.2. Down slash: y centre -0.9 with height 4.2 spans -3.0 to 1.2, and z
            // spans -1.3 to 3.1.
            AddHitboxGroup(model, HitboxNeedle, new Vector3(0f, 1f, 1.6f), new Vector3(3f, 2.5f, 3.2f));
            AddHitboxGroup(model, HitboxWide, new Vector3(0f, 1f, 1.8f), new Vector3(6f, 3f, 3.6f));
            AddHitboxGroup(model, HitboxShort, new Vector3(0f, 1f, 1.2f), new Vector3(2.5f, 2f, 2.4f));
            AddHitboxGroup(model, HitboxLong, new Vector3(0f, 1f, 2.6f), new Vector3(2f, 2f, 5.2f));
            AddHitboxGroup(model, HitboxDownSlash, new Vector3(0f, -0.9f, 0.9f), new Vector3(4f, 4.2f, 4.4f));

            // swing centers; locator positions are model-local
            AddLocatorChild(locator, model.transform, "SwingCenter", new Vector3(0f, 1f, 1f));
            // Both swing points sit in model-local space. SwingDown is lower and closer to the
            // body than SwingCenter.
            AddLocatorChild(locator, model.transform, "SwingDown", new Vector3(0f, -0.2f, 0.3f));
        }

        // an empty pivot under the model whose transform gives the hitbox its position and size
        private static void AddHitboxGroup(GameObject model, string groupName, Vector3 center, Vector3 size)
        {
            // SetParent with worldPositionStays false makes the following local position, rotation
            // and scale relative to the model. The scale carries the box size.
            Transform pivot = new GameObject(groupName + "Box").transform;
            pivot.SetParent(model.transform, false);
            pivot.localPosition = center;
            pivot.localRotation = Quaternion.identity;
            pivot.localScale = size;

            // Each group gets exactly one box, so its name maps one-to-one to a pivot.
            Prefabs.SetupHitBoxGroup(model, groupName, new Transform[] { pivot });
        }

        // adds a new child and registers it on the existing locator; the pair array is rebuilt
        // rather than grown in place
        private static void AddLocatorChild(ChildLocator locator, Transform parent, string childName, Vector3 localPosition)
        {
            // Unity's bool conversion of the locator and of the FindChild result makes a missing
            // locator, or a name that is already registered, a no-op. Repeated calls therefore add
            // no duplicate children.
            if (!locator || locator.FindChild(childName)) return;

            Transform child = new GameObject(childName).transform;
            child.SetParent(parent, false);
            child.localPosition = localPosition;

            // A null transformPairs is treated as empty. With 3 existing pairs, the array written
            // back holds 4, the new one last.
            var pairs = new List<ChildLocator.NameTransformPair>(locator.transformPairs ?? System.Array.Empty<ChildLocator.NameTransformPair>());
            pairs.Add(new ChildLocator.NameTransformPair { name = childName, transform = child });
            locator.transformPairs = pairs.ToArray();
        }

        #region skills
        /// <summary>
        /// Crest and silk skills run on "Weapon", and both utility skills run on "Body".
        /// </summary>
        public override void InitializeEntityStateMachines()
        {
            //clear existing state machines from your cloned body (probably commando)
            Prefabs.ClearEntityStateMachines(bodyPrefab);

            //the main "Body" state machine has some special properties
            Prefabs.AddMainEntityStateMachine(bodyPrefab, "Body", typeof(EntityStates.GenericCharacterMain), typeof(EntityStates.SpawnTeleporterState));

            // Machine names must match the activationStateMachineName strings used in the skill
            // defs below.
            Prefabs.AddEntityStateMachine(bodyPrefab, "Weapon");
            Prefabs.AddEntityStateMachine(bodyPrefab, "Weapon2");
        }

        /// <summary>
        /// Each Add*Skills method creates its slot's generic skill and family before it adds any
        /// defs.
        /// </summary>
        public override void InitializeSkills()
        {
            //remove the genericskills from the commando body we cloned
            Skills.ClearGenericSkills(bodyPrefab);
            //add our own
            AddPassiveSkill();
            AddPrimarySkills();
            AddSecondarySkills();
            AddUtilitySkills();
            AddSpecialSkills();
        }

        private void AddPassiveSkill()
        {
            // The name and description tokens match the PASSIVE_NAME and PASSIVE_DESCRIPTION
            // entries that HornetTokens registers.
            bodyPrefab.GetComponent<SkillLocator>().passiveSkill = new SkillLocator.PassiveSkill
            {
                enabled = true,
                skillNameToken = HORNET_PREFIX + "PASSIVE_NAME",
                skillDescriptionToken = HORNET_PREFIX + "PASSIVE_DESCRIPTION",
                icon = assetBundle.LoadAsset<Sprite>("texPassiveIcon"),
            };
        }

        // Crests share the Weapon state machine and the 0.4 s combo grace
        private SteppedSkillDef CreateCrest(string key, System.Type state)
        {
            // Key "Hunter" yields skill name "HornetHunterCrest", icon "texCrestHunter" and tokens
            // "ZALRIVO_HORNET_PRIMARY_HUNTER_NAME" and "_DESCRIPTION". The uppercase form has to
            // match the key passed to HornetTokens.Crest.
            var skillDef = Modules.Skills.CreateSkillDef<SteppedSkillDef>(new SkillDefInfo(
                "Hornet" + key + "Crest",
                HORNET_PREFIX + "PRIMARY_" + key.ToUpperInvariant() + "_NAME",
                HORNET_PREFIX + "PRIMARY_" + key.ToUpperInvariant() + "_DESCRIPTION",
                assetBundle.LoadAsset<Sprite>("texCrest" + key),
                new EntityStates.SerializableEntityStateType(state),
                "Weapon",
                true));

            // A SteppedSkillDef advances its step on each use and wraps after the last one, so the
            // steps go 0, 1, 2, 0. If the skill is not used again within 0.4 s, the step resets to
            // 0.
            skillDef.stepCount = 3;
            skillDef.stepGraceDuration = 0.4f;

            return skillDef;
        }

        private void AddPrimarySkills()
        {
            // The slot must exist before Skills.AddPrimarySkills adds variants to it.
            Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, SkillSlot.Primary);

            var hunter = CreateCrest("Hunter", typeof(SkillStates.HunterSlash));
            var reaper = CreateCrest("Reaper", typeof(SkillStates.ReaperSlash));
            var wanderer = CreateCrest("Wanderer", typeof(SkillStates.WandererSlash));
            var beast = CreateCrest("Beast", typeof(SkillStates.BeastSlash));
            var witch = CreateCrest("Witch", typeof(SkillStates.WitchSlash));
            var architect = CreateCrest("Architect", typeof(SkillStates.ArchitectSlash));
            var shaman = CreateCrest("Shaman", typeof(SkillStates.ShamanSlash));

            shamanSkillDef = shaman;
            // The seven variants are added to the primary family in this order.
            Skills.AddPrimarySkills(bodyPrefab, hunter, reaper, wanderer, beast, witch, architect, shaman);
        }

        // shared shape for every silk skill - icon + state differ per skill
        private SilkSkillDef CreateSilkSkill(string name, string tokenKey, string icon, System.Type state, float cooldown)
        {
            // Every silk skill has one stock, recharges after the given cooldown, consumes its
            // stock on use, requires a fresh key press, cancels sprinting, and runs on "Weapon" at
            // Skill interrupt priority.
            return Modules.Skills.CreateSkillDef<SilkSkillDef>(new SkillDefInfo
            {
                skillName = name,
                skillNameToken = HORNET_PREFIX + tokenKey + "_NAME",
                skillDescriptionToken = HORNET_PREFIX + tokenKey + "_DESCRIPTION",
                skillIcon = assetBundle.LoadAsset<Sprite>(icon),
                activationState = new EntityStates.SerializableEntityStateType(state),
                activationStateMachineName = "Weapon",
                interruptPriority = EntityStates.InterruptPriority.Skill,
                baseRechargeInterval = cooldown,
                baseMaxStock = 1,
                rechargeStock = 1,
                requiredStock = 1,
                stockToConsume = 1,
                fullRestockOnAssign = true,
                mustKeyPress = true,
                isCombatSkill = true,
                cancelSprintingOnActivation = true,
            });
        }

        private void AddSecondarySkills()
        {
            // The slot is created before its two variants are added.
            Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, SkillSlot.Secondary);

            // Both secondaries have a 1 s cooldown.
            var spear = CreateSilkSkill("HornetSilkSpear", "SECONDARY_SPEAR", "texSilkSpearIcon", typeof(SkillStates.SilkSpear), 1f);
            var storm = CreateSilkSkill("HornetThreadStorm", "SECONDARY_STORM", "texThreadStormIcon", typeof(SkillStates.ThreadStorm), 1f);

            Skills.AddSecondarySkills(bodyPrefab, spear, storm);
        }

        private void AddUtilitySkills()
        {
            Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, SkillSlot.Utility);

            // With requiredStock and stockToConsume at 0, the dash can start even with empty stock
            // and never spends any. Together with the 0 s recharge, this is what the "No cooldown"
            // token describes. It runs on "Body" at PrioritySkill and forces sprinting while
            // active.
            var dash = Modules.Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "HornetSilkDash",
                skillNameToken = HORNET_PREFIX + "UTILITY_DASH_NAME",
                skillDescriptionToken = HORNET_PREFIX + "UTILITY_DASH_DESCRIPTION",
                skillIcon = assetBundle.LoadAsset<Sprite>("texDashIcon"),
                activationState = new EntityStates.SerializableEntityStateType(typeof(SkillStates.SilkDash)),
                activationStateMachineName = "Body",
                interruptPriority = EntityStates.InterruptPriority.PrioritySkill,
                baseRechargeInterval = 0f,
                baseMaxStock = 1,
                rechargeStock = 1,
                requiredStock = 0,
                stockToConsume = 0,
                fullRestockOnAssign = true,
                mustKeyPress = true,
                isCombatSkill = false,
                cancelSprintingOnActivation = false,
                forceSprintDuringState = true
            });

            // Unlike the dash, Clawline needs and spends its single stock, giving it a 3 s
            // cooldown between uses.
            var harpoon = Modules.Skills.CreateSkillDef(new SkillDefInfo
            {
                skillName = "HornetClawline",
                skillNameToken = HORNET_PREFIX + "UTILITY_HARPOON_NAME",
                skillDescriptionToken = HORNET_PREFIX + "UTILITY_HARPOON_DESCRIPTION",
                skillIcon = assetBundle.LoadAsset<Sprite>("texHarpoonIcon"),
                activationState = new EntityStates.SerializableEntityStateType(typeof(SkillStates.HarpoonDash)),
                activationStateMachineName = "Body",
                interruptPriority = EntityStates.InterruptPriority.PrioritySkill,
                baseRechargeInterval = 3f,
                baseMaxStock = 1,
                rechargeStock = 1,
                requiredStock = 1,
                stockToConsume = 1,
                fullRestockOnAssign = true,
                mustKeyPress = true,
                isCombatSkill = true,
                cancelSprintingOnActivation = false
            });

            // Both utilities go into the one utility family.
            Skills.AddUtilitySkills(bodyPrefab, dash, harpoon);
        }

        private void AddSpecialSkills()
        {
            Skills.CreateGenericSkillWithSkillFamily(bodyPrefab, SkillSlot.Special);

            // Each special has a 2 s cooldown.
            var cross = CreateSilkSkill("HornetCrossStitch", "SPECIAL_CROSS", "texCrossStitchIcon", typeof(SkillStates.CrossStitch), 2f);
            var rune = CreateSilkSkill("HornetRuneRage", "SPECIAL_RUNE", "texRuneRageIcon", typeof(SkillStates.RuneRage), 2f);
            var nails = CreateSilkSkill("HornetPaleNails", "SPECIAL_NAILS", "texPaleNailsIcon", typeof(SkillStates.PaleNails), 2f);

            // The three specials are added to the special family in this order.
            Skills.AddSpecialSkills(bodyPrefab, cross, rune, nails);
        }
        #endregion

        #region skins
        public override void InitializeSkins()
        {
            // The skin controller is added to the model object, the same object passed to
            // CreateSkinDef.
            ModelSkinController skinController = prefabCharacterModel.gameObject.AddComponent<ModelSkinController>();

            // The default skin reuses the model's base renderer infos unchanged.
            CharacterModel.RendererInfo[] defaultRendererinfos = prefabCharacterModel.baseRendererInfos;

            List<SkinDef> skins = new List<SkinDef>();

            #region DefaultSkin
            // The skin name is "DEFAULT_SKIN" and its icon is the same texture as the character
            // portrait.
            SkinDef defaultSkin = Modules.Skins.CreateSkinDef("DEFAULT_SKIN",
                assetBundle.LoadAsset<Sprite>("texHornetIcon"),
                defaultRendererinfos,
                prefabCharacterModel.gameObject);

            skins.Add(defaultSkin);
            #endregion

            // The controller's list holds exactly the skins collected above, which here is just
            // the default.
            skinController.skins = skins.ToArray();
        }
        #endregion

        #region character master
        public override void InitializeCharacterMaster()
        {
            // The AI master is built from bodyPrefab under masterName, "HornetMonsterMaster".
            HornetAI.Init(bodyPrefab, masterName);
        }
        #endregion
    }
}

/*
 * Builds a character in a fixed order. Initialize records the singleton instance and loads the
 * asset bundle. InitializeCharacter then builds the body prefab from the bundle's model, and only
 * then the item display rule set, which writes to the CharacterModel the first step made.
 * Subclasses supply names, stats and renderer infos through the abstract properties, and implement
 * the remaining Initialize methods, which nothing here calls.
 */
using RoR2;
using UnityEngine;

namespace HornetMod.Modules.Characters
{
    /// <summary>
    /// The self-referencing constraint lets instance be typed as the concrete character class.
    /// </summary>
    public abstract class CharacterBase<T> where T : CharacterBase<T>, new()
    {
        public static T instance { get; private set; }

        public abstract string assetBundleName { get; }

        public abstract string bodyName { get; }
        public abstract string modelPrefabName { get; }

        public abstract BodyInfo bodyInfo { get; }

        public abstract CustomRendererInfo[] customRendererInfos { get; }

        public abstract ItemDisplaysBase itemDisplays { get; }

        public abstract AssetBundle assetBundle { get; protected set; }

        public abstract GameObject bodyPrefab { get; protected set; }
        public abstract CharacterBody prefabCharacterBody { get; protected set; }
        public abstract GameObject characterModelObject { get; protected set; }
        public abstract CharacterModel prefabCharacterModel { get; protected set; }

        public virtual void Initialize()
        {
            // The constraint guarantees that this casts to T.
            instance = this as T;
            assetBundle = Asset.LoadAssetBundle(assetBundleName);

            InitializeCharacter();
        }

        public virtual void InitializeCharacter()
        {
            InitializeCharacterBodyPrefab();

            InitializeItemDisplays();
        }

        protected virtual void InitializeCharacterBodyPrefab()
        {
            characterModelObject = assetBundle.LoadAsset<GameObject>(modelPrefabName);
            bodyPrefab = Prefabs.CreateBodyPrefab(characterModelObject, bodyInfo);
            prefabCharacterBody = bodyPrefab.GetComponent<CharacterBody>();

            // prefabCharacterModel is created here, and InitializeItemDisplays writes to it, so
            // this step must run first.
            prefabCharacterModel = Prefabs.SetupCharacterModel(characterModelObject, customRendererInfos);
            prefabCharacterModel.body = prefabCharacterBody;
        }

        protected virtual void InitializeItemDisplays()
        {
            prefabCharacterModel.itemDisplayRuleSet = ScriptableObject.CreateInstance<ItemDisplayRuleSet>();
            prefabCharacterModel.itemDisplayRuleSet.name = "idrs" + bodyName;

            itemDisplays.SetItemDisplays(prefabCharacterModel.itemDisplayRuleSet);
        }

        public abstract void InitializeEntityStateMachines();
        public abstract void InitializeSkills();
        public abstract void InitializeSkins();
        public abstract void InitializeCharacterMaster();
    }
}

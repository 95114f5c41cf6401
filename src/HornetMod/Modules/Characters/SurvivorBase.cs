/*
 * Extends the character build with what survivor select needs. After the body and item displays,
 * it loads the display model and registers a SurvivorDef with the body's color and sort position.
 */
using RoR2;
using UnityEngine;

namespace HornetMod.Modules.Characters
{
    public abstract class SurvivorBase<T> : CharacterBase<T> where T : SurvivorBase<T>, new()
    {
        public abstract string masterName { get; }

        public abstract string displayPrefabName { get; }

        public abstract string survivorTokenPrefix { get; }

        public abstract UnlockableDef characterUnlockableDef { get; }

        public abstract GameObject displayPrefab { get; protected set; }

        public override void InitializeCharacter()
        {
            base.InitializeCharacter();

            InitializeDisplayPrefab();

            // Runs last because the SurvivorDef takes both bodyPrefab and displayPrefab, which the
            // earlier steps set.
            InitializeSurvivor();
        }

        // the model shown on the character select screen, with the same renderer passes
        protected virtual void InitializeDisplayPrefab()
        {
            displayPrefab = assetBundle.LoadAsset<GameObject>(displayPrefabName);
            // The CharacterModel returned for the display model is not kept.
            Prefabs.SetupCharacterModel(displayPrefab, customRendererInfos);
        }

        protected virtual void InitializeSurvivor()
        {
            BodyInfo info = bodyInfo;
            Content.CreateSurvivor(bodyPrefab, displayPrefab, info.bodyColor, survivorTokenPrefix, characterUnlockableDef, info.sortPosition);
        }
    }
}

/*
 * Builds a character's parts: a body prefab cloned from Commando with the mod's model swapped in,
 * the CharacterModel with its renderer passes, hit box groups and entity state machines.
 * CreateBodyPrefab registers the body itself. The model passed in is reparented into the clone, so
 * that same object then serves as the body's model for SetupCharacterModel and for hit boxes.
 */
using System;
using System.Linq;
using EntityStates;
using HornetMod.Modules.Characters;
using RoR2;
using R2API;
using UnityEngine;

namespace HornetMod.Modules
{
    internal static class Prefabs
    {
        // a clone of the game's Commando body carrying the bundle's model, with the stats, tokens and
        // camera from bodyInfo
        internal static GameObject CreateBodyPrefab(GameObject model, BodyInfo bodyInfo)
        {
            // Commando serves only as the template; if it can't be loaded, null is returned after
            // logging.
            GameObject clonedBody = LegacyResourcesAPI.Load<GameObject>("Prefabs/CharacterBodies/CommandoBody");
            if (!clonedBody)
            {
                Log.Error("Hornet: CommandoBody not found; the body can't be created");
                return null;
            }

            // The clone's name is bodyName, which Content.CreateSurvivor later trims to the
            // survivor's name.
            GameObject newBodyPrefab = PrefabAPI.InstantiateClone(clonedBody, bodyInfo.bodyName);

            CharacterBody bodyComponent = newBodyPrefab.GetComponent<CharacterBody>();
            bodyComponent.baseNameToken = bodyInfo.bodyNameToken;
            bodyComponent.subtitleNameToken = bodyInfo.subtitleNameToken;
            bodyComponent.portraitIcon = bodyInfo.characterPortrait;
            bodyComponent.bodyColor = bodyInfo.bodyColor;
            bodyComponent._defaultCrosshairPrefab = bodyInfo.crosshair;
            bodyComponent.preferredPodPrefab = bodyInfo.podPrefab;

            bodyComponent.baseMaxHealth = bodyInfo.maxHealth;
            bodyComponent.baseRegen = bodyInfo.healthRegen;
            bodyComponent.baseArmor = bodyInfo.armor;
            bodyComponent.baseDamage = bodyInfo.damage;
            bodyComponent.baseMoveSpeed = bodyInfo.moveSpeed;
            bodyComponent.baseJumpCount = bodyInfo.jumpCount;

            // the cloned params belong to Commando, so the body gets its own
            CameraTargetParams cameraTargetParams = newBodyPrefab.GetComponent<CameraTargetParams>();
            cameraTargetParams.cameraParams = ScriptableObject.CreateInstance<CharacterCameraParams>();
            cameraTargetParams.cameraParams.data.pivotVerticalOffset = bodyInfo.cameraParamsVerticalOffset;
            // The camera sits cameraParamsDepth along local z, so the default -10 places it ten
            // units back from the pivot, which is raised by the vertical offset (1.37 by default).
            cameraTargetParams.cameraParams.data.idealLocalCameraPos = new Vector3(0f, 0f, bodyInfo.cameraParamsDepth);

            // swap Commando's model for ours under the same model base
            ModelLocator modelLocator = newBodyPrefab.GetComponent<ModelLocator>();
            Transform modelBase = modelLocator.modelTransform.parent;
            // The old model is destroyed at once, so only the new one stays under the model base.
            UnityEngine.Object.DestroyImmediate(modelLocator.modelTransform.gameObject);
            // false keeps the model's local position, rotation and scale instead of its world
            // ones.
            model.transform.SetParent(modelBase, false);
            modelLocator.modelTransform = model.transform;

            Content.AddCharacterBodyPrefab(newBodyPrefab);
            return newBodyPrefab;
        }

        // the model's renderer infos, one per CustomRendererInfo and in the same order
        internal static CharacterModel SetupCharacterModel(GameObject model, CustomRendererInfo[] customInfos)
        {
            CharacterModel characterModel = model.AddComponent<CharacterModel>();
            // the model's own locator names the children that draw each pass
            ChildLocator childLocator = model.GetComponent<ChildLocator>();
            // A model without a ChildLocator gets an empty one, and then no child name is found,
            // so each pass gets a null renderer.
            if (!childLocator) childLocator = model.AddComponent<ChildLocator>();

            // Every pass casts shadows; the renderer is the named child's Renderer, or null when
            // that child is not found.
            characterModel.baseRendererInfos = customInfos.Select(info => new CharacterModel.RendererInfo
            {
                renderer = childLocator.FindChild(info.childName)?.GetComponent<Renderer>(),
                defaultMaterial = info.material,
                defaultShadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.On,
                ignoreOverlays = info.ignoreOverlays,
            }).ToArray();

            return characterModel;
        }

        internal static void SetupHitBoxGroup(GameObject modelPrefab, string hitBoxGroupName, params Transform[] hitBoxTransforms)
        {
            HitBoxGroup hitBoxGroup = modelPrefab.AddComponent<HitBoxGroup>();
            hitBoxGroup.groupName = hitBoxGroupName;
            // Each transform gets a new HitBox, and the group keeps them in the given order;
            // BaseState.FindHitBoxGroup looks the group up by this name.
            hitBoxGroup.hitBoxes = hitBoxTransforms.Select(hitBoxTransform => hitBoxTransform.gameObject.AddComponent<HitBox>()).ToArray();
        }

        internal static void ClearEntityStateMachines(GameObject bodyPrefab)
        {
            // GetComponents searches only the root object, so machines on children are left in
            // place.
            foreach (EntityStateMachine machine in bodyPrefab.GetComponents<EntityStateMachine>())
            {
                UnityEngine.Object.DestroyImmediate(machine);
            }
        }

        internal static EntityStateMachine AddMainEntityStateMachine(GameObject bodyPrefab, string machineName, Type mainStateType, Type initialStateType)
        {
            EntityStateMachine entityStateMachine = bodyPrefab.AddComponent<EntityStateMachine>();
            entityStateMachine.customName = machineName;
            // mainStateType is where SetNextStateToMain returns the machine; initialStateType is
            // the first state it enters.
            entityStateMachine.mainStateType = new SerializableEntityStateType(mainStateType);
            entityStateMachine.initialStateType = new SerializableEntityStateType(initialStateType);
            return entityStateMachine;
        }

        internal static EntityStateMachine AddEntityStateMachine(GameObject bodyPrefab, string machineName)
        {
            // A side machine idles both at start and between skills.
            return AddMainEntityStateMachine(bodyPrefab, machineName, typeof(Idle), typeof(Idle));
        }
    }
}

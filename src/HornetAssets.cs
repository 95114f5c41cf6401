/*
 * Fills static fields with the character's visual effects and her homing projectile. Most effects
 * are vanilla prefabs loaded by addressable key or legacy resource path. The spear tracer is a
 * cloned vanilla tracer recolored white to red. The projectile is a clone of the lunar needle with
 * new speed, lifetime and targeting values, then registered as content. A field stays null when
 * its source is missing, so callers must check before use, as the parry hook does for parryEffect.
 */
using RoR2;
using RoR2.Projectile;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Networking;
using UnityEngine.ResourceManagement.AsyncOperations;
using static RoR2.BlastAttack;
using R2API;

namespace HornetMod.Survivors.Hornet
{
    public static class HornetAssets
    {
        public static GameObject needleSwingEffect;
        public static GameObject needleWideSwingEffect;
        public static GameObject needleHitEffect;
        public static GameObject silkSpearTracer;
        public static GameObject threadStormEffect;
        public static GameObject parryEffect;
        public static GameObject runeBlastEffect;
        public static GameObject dashEffect;
        public static GameObject paleNailProjectile;

        public static readonly Color silkWhite = new Color(1f, 0.97f, 0.95f);
        public static readonly Color cloakRed = new Color(0.72f, 0.12f, 0.2f);

        public static void Init(AssetBundle assetBundle)
        {
            CreateEffects();
            CreateProjectiles();
        }

        // vanilla prefabs come from the game's addressables, not the bundle
        private static GameObject LoadAddressable(string key)
        {
            // WaitForCompletion blocks until the load ends, so Init finishes with every field
            // already set or left empty.
            var prefab = Addressables.LoadAssetAsync<GameObject>(key).WaitForCompletion();
            // A missing key is only logged, and the empty result is still returned and stored.
            if (!prefab) Log.Error("Hornet: missing vanilla asset " + key);
            return prefab;
        }

        private static void CreateEffects()
        {
            needleSwingEffect = LoadAddressable("RoR2/Base/Merc/MercSwordSlash.prefab");
            needleWideSwingEffect = LoadAddressable("RoR2/Base/Merc/MercSwordSlashWhirlwind.prefab");
            needleHitEffect = LoadAddressable("RoR2/Base/Merc/OmniImpactVFXSlashMerc.prefab");
            // Both fields point at the same prefab, so a change made through one shows through the
            // other.
            threadStormEffect = needleWideSwingEffect;
            parryEffect = LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/BearProc");
            runeBlastEffect = LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/OmniEffect/OmniExplosionVFXQuick");
            dashEffect = LoadAddressable("RoR2/Base/Huntress/HuntressBlinkEffect.prefab");

            // silk spear trail: cloned tracer line recolored
            silkSpearTracer = Modules.Asset.CloneTracer("TracerHuntressSnipe", "HornetSilkSpearTracer");
            if (silkSpearTracer)
            {
                foreach (var lr in silkSpearTracer.GetComponentsInChildren<LineRenderer>(true))
                {
                    // The line runs from silkWhite at its start to cloakRed at its end.
                    lr.startColor = silkWhite;
                    lr.endColor = cloakRed;
                    if (lr.sharedMaterial)
                    {
                        // Tinting a copy leaves the original shared material untouched, so the
                        // vanilla tracer keeps its colors.
                        var mat = new Material(lr.sharedMaterial);
                        mat.SetColor("_TintColor", silkWhite);
                        lr.sharedMaterial = mat;
                    }
                }
            }
        }

        private static void CreateProjectiles()
        {
            var host = LegacyResourcesAPI.Load<GameObject>("Prefabs/Projectiles/LunarNeedleProjectile");
            // When the host prefab is missing, paleNailProjectile stays null and nothing is
            // registered.
            if (!host)
            {
                Log.Error("Hornet: LunarNeedleProjectile not found; Pale Nails disabled");
                return;
            }
            // Cloning keeps the vanilla lunar needle unchanged while this copy is retuned.
            paleNailProjectile = PrefabAPI.InstantiateClone(host, "HornetPaleNailProjectile");
            var fly = paleNailProjectile.GetComponent<ProjectileSimple>();
            if (fly)
            {
                // At 70 units per second for 4 seconds, a nail can travel at most 280 units.
                fly.desiredForwardSpeed = 70f;
                fly.lifetime = 4f;
            }
            var finder = paleNailProjectile.GetComponent<ProjectileDirectionalTargetFinder>();
            if (finder)
            {
                // Targets are searched up to 60 units away within a 60 degree cone.
                finder.lookRange = 60f;
                finder.lookCone = 60f;
            }
            Modules.Content.AddProjectilePrefab(paleNailProjectile);
        }
    }
}

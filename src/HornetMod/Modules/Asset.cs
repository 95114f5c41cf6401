/*
 * Loads the mod's own asset bundle from the plugin's folder, and fetches vanilla crosshairs and
 * tracers through LegacyResourcesAPI paths.
 */
using System.IO;
using R2API;
using RoR2;
using UnityEngine;

namespace HornetMod.Modules
{
    internal static class Asset
    {
        // the bundle ships beside the plugin's dll
        internal static AssetBundle LoadAssetBundle(string bundleName)
        {
            // Info.Location is the dll's path, so its directory joined with the bundle name gives
            // the file; a missing file is logged and the null bundle is returned.
            AssetBundle assetBundle = AssetBundle.LoadFromFile(Path.Combine(Path.GetDirectoryName(HornetPlugin.instance.Info.Location), bundleName));
            if (!assetBundle) Log.Error("Hornet: asset bundle " + bundleName + " not found beside the plugin");
            return assetBundle;
        }

        internal static GameObject LoadCrosshair(string crosshairName)
        {
            // The name gets the Crosshair suffix, so "Standard" loads
            // Prefabs/Crosshair/StandardCrosshair.
            return LegacyResourcesAPI.Load<GameObject>("Prefabs/Crosshair/" + crosshairName + "Crosshair");
        }

        // a copy of a vanilla tracer under a new name, registered as an effect
        internal static GameObject CloneTracer(string originalTracerName, string newTracerName)
        {
            GameObject original = LegacyResourcesAPI.Load<GameObject>("Prefabs/Effects/Tracers/" + originalTracerName);
            // A tracer that isn't found gives null, and nothing is registered.
            if (!original) return null;

            GameObject newTracer = PrefabAPI.InstantiateClone(original, newTracerName, false);
            ContentAddition.AddEffect(newTracer);
            return newTracer;
        }
    }
}

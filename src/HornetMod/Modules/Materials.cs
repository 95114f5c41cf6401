/*
 * Fetches materials from a bundle, logging any that are missing, and switches a material's face
 * culling.
 */
using UnityEngine;

namespace HornetMod.Modules
{
    internal static class Materials
    {
        internal static Material LoadMaterial(AssetBundle assetBundle, string materialName)
        {
            // A missing name logs an error and returns null.
            Material material = assetBundle.LoadAsset<Material>(materialName);
            if (!material) Log.Error("Hornet: material " + materialName + " not found in the bundle");
            return material;
        }

        // cull mode 2 hides back faces, 0 draws both sides
        internal static void SetCull(Material material, bool cull)
        {
            material.SetInt("_Cull", cull ? 2 : 0);
        }
    }
}

/*
 * Creates a SkinDef whose name doubles as its name token, using the given renderer infos and root
 * object; nothing here registers it.
 */
using RoR2;
using UnityEngine;

namespace HornetMod.Modules
{
    internal static class Skins
    {
        internal static SkinDef CreateSkinDef(string skinName, Sprite skinIcon, CharacterModel.RendererInfo[] defaultRendererInfos, GameObject root)
        {
            SkinDef skinDef = ScriptableObject.CreateInstance<SkinDef>();
            skinDef.name = skinName;
            skinDef.nameToken = skinName;
            skinDef.icon = skinIcon;
            skinDef.rendererInfos = defaultRendererInfos;
            skinDef.rootObject = root;
            return skinDef;
        }
    }
}

using UnityEngine;

namespace HornetMod.Modules.Characters
{
    // what a character's body is made of; each field lands on the body, the survivor or the camera
    public class BodyInfo
    {
        public string bodyName = "";
        public string bodyNameToken = "";
        public string subtitleNameToken = "";

        public Texture characterPortrait = null;
        public Color bodyColor = Color.white;

        public float sortPosition = 100f;

        public GameObject crosshair = null;
        public GameObject podPrefab = null;

        public float maxHealth = 100f;
        public float healthRegen = 1f;
        public float armor = 0f;

        public float damage = 12f;

        public float moveSpeed = 7f;

        public int jumpCount = 1;

        public float cameraParamsVerticalOffset = 1.37f;
        public float cameraParamsDepth = -10f;
    }

    // one renderer pass of the model: the child that draws it and its material
    public class CustomRendererInfo
    {
        public string childName;
        public Material material = null;
        public bool ignoreOverlays = false;
    }
}

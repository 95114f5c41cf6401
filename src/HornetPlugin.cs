using BepInEx;
using HornetMod.Survivors.Hornet;

namespace HornetMod
{
    [BepInPlugin(MODUID, MODNAME, MODVERSION)]
    public class HornetPlugin : BaseUnityPlugin
    {
        public const string MODUID = "com.zalrivo.HornetMod";
        public const string MODNAME = "HornetMod";
        public const string MODVERSION = "1.0.0";

        public static HornetPlugin instance;

        // BepInEx creates the plugin and calls Awake; everything the mod adds is registered from here
        private void Awake()
        {
            instance = this;

            Log.Init(Logger);

            HornetSounds.Init();

            new HornetSurvivor().Initialize();
        }
    }
}

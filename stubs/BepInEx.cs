// Stand-in for BepInEx: the plug-in base class with its Info (the DLL's path) and Logger, whose lines
// go through Unity's log, and the plug-in attribute.
using System;
using System.Reflection;
using UnityEngine;

namespace BepInEx
{
    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public string Name { get; }
        public BepInPlugin(string GUID, string Name, string Version) { this.Name = Name; }
    }

    public class PluginInfo
    {
        public string Location { get; internal set; }
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        public PluginInfo Info => new PluginInfo { Location = GetType().Assembly.Location };
        protected Logging.ManualLogSource Logger => new Logging.ManualLogSource(GetType().GetCustomAttribute<BepInPlugin>()?.Name ?? GetType().Name);
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource
    {
        public string SourceName { get; }
        public ManualLogSource(string sourceName) { SourceName = sourceName; }
        public void LogError(object data) => Debug.LogError("[Error  :" + SourceName + "] " + data);
        public void LogWarning(object data) => Debug.LogWarning("[Warning:" + SourceName + "] " + data);
    }
}

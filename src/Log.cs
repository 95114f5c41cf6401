/*
 * Keeps the plugin's log source so any class can log; Init must run before Error or Warning.
 */
using BepInEx.Logging;

namespace HornetMod
{
    internal static class Log
    {
        private static ManualLogSource _logSource;

        internal static void Init(ManualLogSource logSource)
        {
            _logSource = logSource;
        }

        internal static void Error(object data) => _logSource.LogError(data);
        internal static void Warning(object data) => _logSource.LogWarning(data);
    }
}

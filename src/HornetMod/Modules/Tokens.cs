namespace HornetMod.Modules
{
    internal static class Tokens
    {
        // the game reads an achievement's texts under these tokens
        internal static string GetAchievementNameToken(string identifier) => "ACHIEVEMENT_" + identifier.ToUpperInvariant() + "_NAME";
        internal static string GetAchievementDescriptionToken(string identifier) => "ACHIEVEMENT_" + identifier.ToUpperInvariant() + "_DESCRIPTION";
    }
}

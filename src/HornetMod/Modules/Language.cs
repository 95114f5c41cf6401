using R2API;

namespace HornetMod.Modules
{
    internal static class Language
    {
        // English text, the fallback for every language without a text of its own
        internal static void Add(string token, string text)
        {
            LanguageAPI.Add(token, text);
        }
    }
}

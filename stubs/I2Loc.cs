// Stand-in for I2 Localization (I2.Loc): the languages come from the host, as the scene's language source would.
using System.Collections.Generic;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static List<string> languages = new List<string>();

        public static string CurrentLanguage { get; set; }

        public static bool HasLanguage(string language) => languages.Contains(language);
    }
}

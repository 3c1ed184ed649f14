// Stand-in for the Unity engine's Application, and the enums it reports.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>The folder named by PERSISTENT_DATA_PATH, else save/ in the working folder.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                return Path.GetFullPath(string.IsNullOrEmpty(path) ? "save" : path);
            }
        }

        /// <summary>The device's language: SYSTEM_LANGUAGE when it names one, else English.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                return Enum.TryParse(Environment.GetEnvironmentVariable("SYSTEM_LANGUAGE"), out SystemLanguage l) ? l : SystemLanguage.English;
            }
        }
    }

    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
        Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian,
        Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
        Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified,
        ChineseTraditional, Unknown
    }
}

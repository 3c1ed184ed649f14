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

        /// <summary>The stand-in plays an Android device.</summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static bool isEditor { get { return false; } }

        /// <summary>The app's version: APP_VERSION when set, else 1.0.</summary>
        public static string version
        {
            get
            {
                string v = Environment.GetEnvironmentVariable("APP_VERSION");
                return string.IsNullOrEmpty(v) ? "1.0" : v;
            }
        }

        /// <summary>Kept only: frames run at the stand-in's fixed step whatever is asked.</summary>
        public static int targetFrameRate = -1;

        /// <summary>No browser here: the address is written to the log.</summary>
        public static void OpenURL(string url)
        {
            Debug.Log("OpenURL: " + url);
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

    public enum RuntimePlatform
    {
        IPhonePlayer = 8, Android = 11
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

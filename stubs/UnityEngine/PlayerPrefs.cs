// Stand-in for the Unity engine's PlayerPrefs: the values are kept in a file in the
// persistent-data folder, written by Save and at quit.
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (string line in File.ReadAllLines(FilePath))
                    {
                        int tab = line.IndexOf('\t');
                        if (tab > 0) values[line.Substring(0, tab)] = line.Substring(tab + 1).Replace("\\n", "\n");
                    }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static void DeleteKey(string key) { Values.Remove(key); }

        public static void SetString(string key, string value) { Values[key] = value; }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            // Any stored text that parses as an integer is returned, so a value set by SetString
            // can come back from GetInt; Unity keeps each key's type and gives the default
            // instead.
            return Values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i) ? i : defaultValue;
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            var lines = new List<string>();
            foreach (var pair in Values) lines.Add(pair.Key + "\t" + pair.Value.Replace("\n", "\\n"));
            File.WriteAllLines(FilePath, lines);
        }

        /// <summary>Stand-in only: forgets the values in memory, so that they are read again from the file.</summary>
        public static void Reload()
        {
            values = null;
        }
    }
}

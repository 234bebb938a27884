// Stands in for the Unity engine: PlayerPrefs, kept in a file under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Int and float values by key. The file (PlayerPrefs.txt, one "type, key, value" line each)
    /// is read on first use and again when persistentDataPath changes; Save writes it.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, object>();
                    if (File.Exists(loadedFrom))
                    {
                        foreach (string[] parts in File.ReadAllLines(loadedFrom).Select(line => line.Split('\t')).Where(parts => parts.Length == 3))
                        {
                            string key = Uri.UnescapeDataString(parts[1]);
                            if (parts[0] == "i")
                                values[key] = int.Parse(parts[2], CultureInfo.InvariantCulture);
                            else
                                values[key] = float.Parse(parts[2], CultureInfo.InvariantCulture);
                        }
                    }
                }
                return values;
            }
        }

        internal static void Reset()
        {
            values = null;
        }

        private static T Get<T>(string key, T defaultValue)
        {
            object value;
            return Values.TryGetValue(key, out value) && value is T t ? t : defaultValue;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Get(key, defaultValue);
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Get(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetFloat(string key, float value)
        {
            Values[key] = value;
        }

        /// <summary>
        /// Only this call writes the file. Values set since the last Save are lost when Reset drops
        /// the cache. Unity also writes PlayerPrefs on its own when the application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(pair => (pair.Value is int ? "i" : "f") + "\t" +
                Uri.EscapeDataString(pair.Key) + "\t" + Convert.ToString(pair.Value, CultureInfo.InvariantCulture)));
        }
    }
}

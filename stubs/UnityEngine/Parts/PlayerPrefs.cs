// Stand-in for UnityEngine's PlayerPrefs: a plain text file PlayerPrefs.txt under Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> data;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        // One entry a line: type letter (i, f), key and value, tab-separated; the key escaped.
        static Dictionary<string, object> Data
        {
            get
            {
                if (data != null) return data;
                data = new Dictionary<string, object>();
                if (!File.Exists(FilePath)) return data;
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    string[] parts = line.Split('\t');
                    if (parts.Length != 3) continue;
                    string key = Uri.UnescapeDataString(parts[1]);
                    data[key] = parts[0] == "i" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
                        : (object)float.Parse(parts[2], CultureInfo.InvariantCulture);
                }
                return data;
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => Data.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => Data.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static void SetInt(string key, int value) => Data[key] = value;
        public static void SetFloat(string key, float value) => Data[key] = value;
        public static bool HasKey(string key) => Data.ContainsKey(key);
        public static void DeleteAll() => Data.Clear();

        public static void Save()
        {
            if (data == null) return;
            var text = new StringBuilder();
            foreach (var entry in data)
            {
                string type = entry.Value is int ? "i" : "f";
                string value = Convert.ToString(entry.Value, CultureInfo.InvariantCulture);
                text.Append(type).Append('\t').Append(Uri.EscapeDataString(entry.Key)).Append('\t').Append(value).Append('\n');
            }
            File.WriteAllText(FilePath, text.ToString());
        }

        /// <summary>
        /// Not a Unity member: it drops the cached entries so the next read reloads the file, and
        /// values set since the last Save are lost.
        /// </summary>
        internal static void Unload() => data = null;
    }
}

// Stands in for UnityEngine.PlayerPrefs: values kept in memory and saved as JSON in the folder named by PLAYERPREFS_DIR.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly Dictionary<string, object> Values = new Dictionary<string, object>();

        static PlayerPrefs()
        {
            Reload();
        }

        internal static string Folder
        {
            get
            {
                var dir = Environment.GetEnvironmentVariable("PLAYERPREFS_DIR");
                return string.IsNullOrEmpty(dir) ? Path.Combine(Path.GetTempPath(), "engine-playerprefs") : dir;
            }
        }

        private static string FilePath => Path.Combine(Folder, "playerprefs.json");

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        /// <summary>
        /// Only this call writes the file. Unity also writes preferences on application quit, but
        /// nothing here saves on exit.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Folder);
            string temp = FilePath + "." + Guid.NewGuid().ToString("N");
            File.WriteAllText(temp, JsonConvert.SerializeObject(Values, Formatting.Indented));
            File.Move(temp, FilePath, true);
        }

        internal static void Reload()
        {
            Values.Clear();
            if (!File.Exists(FilePath))
            {
                return;
            }
            foreach (var pair in JObject.Parse(File.ReadAllText(FilePath)))
            {
                switch (pair.Value.Type)
                {
                    case JTokenType.Integer:
                        Values[pair.Key] = pair.Value.Value<int>();
                        break;
                    default:
                        Values[pair.Key] = pair.Value.Value<string>();
                        break;
                }
            }
        }
    }
}

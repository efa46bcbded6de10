/*
 * A string setting stored under one PlayerPrefs key: it is read once at construction, falling back
 * to the default, and each SetStr writes it and saves.
 */
using UnityEngine;

namespace Assets.Pirates.Scripts.Statistics
{
    public class SettingVar
    {
        private readonly string _key;

        public string Str { get; private set; }

        public SettingVar(string key, string defaultValue)
        {
            _key = key;
            Str = PlayerPrefs.GetString(key, defaultValue);
        }

        public void SetStr(string value)
        {
            Str = value;
            PlayerPrefs.SetString(_key, value);
            PlayerPrefs.Save();
        }
    }
}

/*
 * Loads one language's key-to-text table from a JSON resource and looks up texts by key.
 * SetLanguage reloads the table and then raises OnChanged so views can refresh.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace SailShips
{
    /// <summary>
    /// The string table of one language, read from Resources/localization/&lt;language&gt;.json.
    /// </summary>
    public class Localization
    {
        public event Action OnChanged;

        public string Language { get; private set; }

        private Dictionary<string, string> _strings = new Dictionary<string, string>();

        public Localization(string language = "en")
        {
            Load(language);
        }

        public void SetLanguage(string language)
        {
            Load(language);
            if (OnChanged != null)
            {
                OnChanged();
            }
        }

        /// <summary>
        /// A null or missing key logs a warning and returns the key itself, so the UI shows the raw
        /// key instead of nothing.
        /// </summary>
        public string Get(string key)
        {
            string text;
            if (key != null && _strings.TryGetValue(key, out text))
            {
                return text;
            }

            Debug.LogWarning("Localization: no text for key " + key + " in " + Language);
            return key;
        }

        private void Load(string language)
        {
            var asset = Resources.Load<TextAsset>("localization/" + language);
            Language = language;
            // The JSON must be a flat object of string values, and the new table replaces the old
            // one completely.
            _strings = JsonConvert.DeserializeObject<Dictionary<string, string>>(asset.text);
        }
    }
}

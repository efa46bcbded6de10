/*
 * Each key is held as a PlayerPrefs string; every Set is saved to disk at once, and Get passes
 * null as the fallback.
 */
using UnityEngine;

namespace Common.Client.Controllers
{
    /// <summary>
    /// ICache kept in PlayerPrefs.
    /// </summary>
    public class PrefsCache : ICache
    {
        public string Get(string key)
        {
            return PlayerPrefs.GetString(key, null);
        }

        public void Set(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
            PlayerPrefs.Save();
        }
    }
}

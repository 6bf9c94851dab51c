/*
 * Implements IDataService over Unity PlayerPrefs. Ints and strings pass straight through, bools
 * are stored as the ints 1 or 0, and objects are stored as JsonUtility JSON strings. Setters
 * change PlayerPrefs in memory, and Save writes them out.
 */
using Acme.Cloud.DataService.Interfaces;
using UnityEngine;

namespace Acme.Cloud.DataService
{
    /// <summary>
    /// Keeps the data on this device in PlayerPrefs; objects are stored as JSON. A missing object is the
    /// type's default and a missing string is empty.
    /// </summary>
    public class LocalDataService : IDataService
    {
        public T GetObject<T>(string key)
        {
            // The HasKey check keeps a missing key away from FromJson, so a class type comes back
            // null. StatisticsManager relies on that null for its ?? new fallback.
            return PlayerPrefs.HasKey(key) ? JsonUtility.FromJson<T>(PlayerPrefs.GetString(key)) : default(T);
        }

        public void SetObject<T>(string key, T value)
        {
            PlayerPrefs.SetString(key, JsonUtility.ToJson(value));
        }

        public int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public bool GetBool(string key, bool defaultValue)
        {
            // Any stored nonzero int reads as true, so 1 and 7 both give true. The default goes in
            // as 1 or 0.
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
        }

        public void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public string GetString(string key)
        {
            return PlayerPrefs.GetString(key, string.Empty);
        }

        public void SetString(string key, string value)
        {
            PlayerPrefs.SetString(key, value);
        }

        public void Delete(string key)
        {
            PlayerPrefs.DeleteKey(key);
        }

        public void Save()
        {
            PlayerPrefs.Save();
        }
    }
}

namespace Acme.Cloud.DataService.Interfaces
{
    /// <summary>
    /// The player's saved data by key: numbers, flags, strings and objects.
    /// </summary>
    public interface IDataService
    {
        T GetObject<T>(string key);
        void SetObject<T>(string key, T value);
        int GetInt(string key, int defaultValue);
        void SetInt(string key, int value);
        bool GetBool(string key, bool defaultValue);
        void SetBool(string key, bool value);
        string GetString(string key);
        void SetString(string key, string value);
        void Delete(string key);
        void Save();
    }
}

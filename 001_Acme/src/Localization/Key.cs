using Acme.Localization.Enums;

namespace Acme.Localization
{
    /// <summary>
    /// One row of the strings file: its id and its text in each language of the file.
    /// </summary>
    public class Key
    {
        private readonly Language[] _languages;
        private readonly string[] _values;

        public Key(string id, Language[] languages, string[] values)
        {
            Id = id;
            _languages = languages;
            _values = values;
        }

        public string Id { get; private set; }

        public string Get(Language language)
        {
            return _values[System.Array.IndexOf(_languages, language)];
        }
    }
}

/*
 * Looks up localized text in the cache, either by domain and key or by the id a Key carries. It
 * returns the value for the language that ILocalizationLanguage currently holds. The language is
 * read on each call, so results change as soon as the current language does. The language-changed
 * signal it exposes is the injected one.
 */
using Acme.Localization.Interfaces;
using Acme.Localization.Signals;
using Zenject;

namespace Acme.Localization.Controllers
{
    public class LocalizationProvider : ILocalizationInternal
    {
        private readonly LocalizationCache _data;
        private readonly ILocalizationLanguage _language;

        [Inject]
        public LocalizationProvider(LocalizationCache data, ILocalizationLanguage language, LocalizationSignal.OnLanguageChanged onLanguageChanged)
        {
            _data = data;
            _language = language;
            OnLanguageChanged = onLanguageChanged;
        }

        public LocalizationSignal.OnLanguageChanged OnLanguageChanged { get; private set; }


        public string GetById(string id)
        {
            return _data.FindById(id).Get(_language.CurrentLanguage);
        }

        private Key GetKey(string domain, string key)
        {
            return _data.Find(domain, key);
        }

        public string Get(string domain, string key)
        {
            return GetKey(domain, key).Get(_language.CurrentLanguage);
        }

        public string Id(string domain, string key)
        {
            // Returns the id that GetById later accepts, so callers can store one value instead of
            // the domain and key pair.
            return GetKey(domain, key).Id;
        }
    }
}

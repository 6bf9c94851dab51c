/*
 * Public entry point for localized strings. It forwards lookups to the internal provider and
 * exposes its language-changed signal through Listen and Unlisten.
 */
using System;
using Acme.Localization.Interfaces;
using ModestTree;
using Zenject;

namespace Acme.Localization.Controllers
{
    public class LocalizationManager : ILocalization
    {
        private readonly ILocalizationInternal _localizationInternal;

        [Inject]
        public LocalizationManager(ILocalizationInternal localizationInternal)
        {
            _localizationInternal = localizationInternal;
        }

        public string Get(string domainKey)
        {
            // Asserts that the separator is present. The string is split on every colon, so
            // "Menu.Main:Title" looks up domain "Menu.Main" and key "Title", and anything after a
            // second colon is ignored.
            Assert.That(domainKey.Contains(":"), "Key need to contain a Domain and Key value name, like \"Domain.Subdomain:Key\"!");
            string[] value = domainKey.Split(':');
            return _localizationInternal.Get(value[0], value[1]);
        }

        public string Get(string domain, string key)
        {
            return _localizationInternal.Get(domain, key);
        }

        public void Listen(Action listener)
        {
            _localizationInternal.OnLanguageChanged.Listen(listener);
        }

        public void Unlisten(Action listener)
        {
            _localizationInternal.OnLanguageChanged.Unlisten(listener);
        }
    }
}

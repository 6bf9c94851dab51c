/*
 * Holds the current language and the list it can be chosen from. At construction it maps Unity's
 * system language through LanguageGroups and picks a substitute among the available languages.
 * After that the language can be stepped backwards or forwards through the list, wrapping at
 * either end. Every assignment to CurrentLanguage fires the language-changed signal.
 */
using System;
using Acme.Localization.Enums;
using Acme.Localization.Interfaces;
using Acme.Localization.Signals;
using UnityEngine;
using Zenject;

namespace Acme.Localization.Controllers
{
    public class LanguageDetector : ILocalizationLanguage
    {
        private Language _currentLanguage;
        private readonly LocalizationSignal.OnLanguageChanged _onLanguageChanged;

        [Inject]
        public LanguageDetector(Language[] languages, LanguageGroups groups,
            LocalizationSignal.OnLanguageChanged onLanguageChanged)
        {
            AvailableLanguages = languages;
            _onLanguageChanged = onLanguageChanged;
            Language unityLanguage = LanguageGroups.Convert(Application.systemLanguage);
            CurrentLanguage = groups.FindSubstitution(AvailableLanguages,unityLanguage);
        }

        public Language CurrentLanguage
        {
            get { return _currentLanguage; }
            set
            {
                _currentLanguage = value;
                _onLanguageChanged.Fire();
            }
        }

        public Language[] AvailableLanguages { get; private set; }

        public void PreviousLanguage()
        {
            // With three languages, index 0 gives -1, which wraps to 2. A current language absent
            // from the list gives IndexOf -1, so -2 becomes 1.
            int index = Array.IndexOf(AvailableLanguages, CurrentLanguage) - 1;
            if (index < 0)
            {
                index += AvailableLanguages.Length;
            }
            CurrentLanguage = AvailableLanguages[index];
            _onLanguageChanged.Fire();
        }

        public void NextLanguage()
        {
            // From the last index 2 of three, 3 % 3 wraps to 0. A language not in the list gives
            // -1 + 1, so the first entry is chosen.
            int index = Array.IndexOf(AvailableLanguages, CurrentLanguage) + 1;
            CurrentLanguage = AvailableLanguages[index % AvailableLanguages.Length];
            _onLanguageChanged.Fire();
        }
    }
}

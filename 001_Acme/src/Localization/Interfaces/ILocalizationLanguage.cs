/*
 * The current language, which can be set, the languages on offer, and steps to the next or
 * previous one.
 */
using Acme.Localization.Enums;

namespace Acme.Localization.Interfaces
{
    public interface ILocalizationLanguage
    {
        Language CurrentLanguage { get; set; }
        Language[] AvailableLanguages { get; }
        void NextLanguage();
        void PreviousLanguage();
    }
}

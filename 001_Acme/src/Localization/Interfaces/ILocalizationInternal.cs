/*
 * Inner lookup of texts by id or by domain and key, the id for a domain and key, and the
 * language-changed signal.
 */
using Acme.Localization.Signals;

namespace Acme.Localization.Interfaces
{
    public interface ILocalizationInternal
    {
        LocalizationSignal.OnLanguageChanged OnLanguageChanged { get; }
        string GetById(string id);
        string Get(string domain, string key);
        string Id(string domain, string key);
    }
}

/*
 * Looks up texts, by one domain key or by domain and key, and registers listeners.
 */
using System;

namespace Acme.Localization.Interfaces
{
    public interface ILocalization
    {
        string Get(string domainKey);
        string Get(string domain, string key);
        void Listen(Action listener);
        void Unlisten(Action listener);
    }
}

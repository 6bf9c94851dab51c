using Zenject;

namespace Acme.Localization.Signals
{
    public static class LocalizationSignal
    {
        /// <summary>
        /// Fired on every language assignment; text holders fetch their strings again.
        /// </summary>
        public class OnLanguageChanged : Signal<OnLanguageChanged>
        {
        }
    }
}

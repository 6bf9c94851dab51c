using Acme.Localization.Controllers;
using Acme.Localization.Signals;
using Zenject;

namespace Acme.Localization
{
    /// <summary>
    /// Binds the app's localization, once for its run in the project context: the strings file, its
    /// languages, the language chosen from the system one, and the providers the views use.
    /// </summary>
    public class LocalizationInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            var cache = new LocalizationCache();
            Container.BindInstance(cache);
            Container.BindInstance(cache.Languages);
            Container.Bind<LanguageGroups>().AsSingle();
            Container.DeclareSignal<LocalizationSignal.OnLanguageChanged>();
            Container.BindInterfacesTo<LanguageDetector>().AsSingle();
            Container.BindInterfacesTo<LocalizationProvider>().AsSingle();
            Container.BindInterfacesAndSelfTo<LocalizationManager>().AsSingle();
        }
    }
}

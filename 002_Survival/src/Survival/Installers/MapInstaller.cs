using Acme.Gui;
using Survival.Views;
using Survival.Windows;
using Zenject;

namespace Survival.Installers
{
    /// <summary>
    /// The Map scene: the map window opens first, and from it the settings and the update announcement.
    /// </summary>
    public class MapInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<MapView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<PauseView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<UpdatesAnounceView>().FromComponentInHierarchy().AsSingle();

            Container.Bind<MapManager.Transitions>().AsSingle();
            Container.BindInterfacesAndSelfTo<MapManager>().AsSingle();
            Container.Bind<PauseManager>().AsSingle();
            Container.Bind<UpdatesAnounceManager>().AsSingle();

            Container.Bind<CodePoint<MapManager>>().AsSingle().NonLazy();
        }
    }
}

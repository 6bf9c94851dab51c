using Acme.Gui.Controllers;
using Acme.Gui.Factories;
using Acme.Gui.Signals;
using Zenject;

namespace Acme.Gui
{
    /// <summary>
    /// Binds the window stack of a scene: one NavigationStack, the factory that resolves windows, the back
    /// signal, and the WindowsController that joins them (created at once, so back works from the start).
    /// </summary>
    public class GuiInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<NavigationStack>().AsSingle();
            Container.Bind<PrefabsFactory>().AsSingle();
            Container.DeclareSignal<OnBack>();
            Container.BindInterfacesAndSelfTo<WindowsController>().AsSingle().NonLazy();
        }
    }
}

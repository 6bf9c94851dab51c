using Acme.Gui.Interfaces;
using Zenject;


namespace Acme.Gui.Factories
{
    /// <summary>
    /// Gets window controllers from the Zenject container rather than creating them, so their
    /// lifetime follows their bindings.
    /// </summary>
    public class PrefabsFactory
    {
        private readonly DiContainer _container;

        [Inject]
        public PrefabsFactory(DiContainer container)
        {
            _container = container;
        }

        public IWindowManager Get<T>() where T : IWindowManager
        {
            // Resolve<T> gives a T, and T is constrained to IWindowManager, so this cast cannot
            // fail.
            return (IWindowManager) _container.Resolve<T>();
        }
    }
}

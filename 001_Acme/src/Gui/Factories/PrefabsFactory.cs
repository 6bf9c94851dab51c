/*
 * Hands out window managers by resolving their type from the Zenject container. Whether a call
 * gives a new or a shared instance depends on how T is bound there.
 */
using Acme.Gui.Interfaces;
using Zenject;


namespace Acme.Gui.Factories
{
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
            return _container.Resolve<T>();
        }
    }
}

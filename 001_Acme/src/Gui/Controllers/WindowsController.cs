/*
 * Turns requests to open windows into pushes onto the navigation stack, resolving each window from
 * the container through the prefab factory. It also routes the back signal to Pop and the
 * level-unload signal to Unload, so the stack is emptied whenever a level is unloaded.
 */
using System;
using Acme.Gui.Factories;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using LoadLevelManager.Signals;
using Zenject;

namespace Acme.Gui.Controllers
{
    public class WindowsController : IDisposable
    {
        private readonly UnLoadLevel _unLoadLevel;
        private readonly NavigationStack _stack;
        private readonly PrefabsFactory _factory;

        [Inject]
        public WindowsController(UnLoadLevel unLoadLevel, NavigationStack stack, PrefabsFactory factory, OnBack onBack)
        {
            _unLoadLevel = unLoadLevel;
            _stack = stack;
            _factory = factory;
            onBack.Listen(_stack.Pop);
            _unLoadLevel.Listen(stack.Unload);
        }

        public OpenSignal<T> Window<T>() where T : IWindowManager
        {
            // Each call builds a new signal whose only listener is Open<T>. Firing it resolves T
            // and pushes it, so callers fire it straight away rather than keep it.
            OpenSignal<T> s = new OpenSignal<T>();
            s.Listen(Open<T>);
            return s;
        }

        public OpenSignal<T, TX> Window<T, TX>() where T : IWindowManager, IOpen<TX>
        {
            OpenSignal<T, TX> s = new OpenSignal<T, TX>();
            s.Listen(Open<T, TX>);
            return s;
        }

        private void Open<T>() where T : IWindowManager
        {
            _stack.Push(_factory.Get<T>());
        }

        private void Open<T, TX>(TX value) where T : IWindowManager
        {
            _stack.Push(_factory.Get<T>(), value);
        }

        public void Dispose()
        {
            // Removes the unload listener added in the constructor, so the stack's Unload no
            // longer runs on later unload signals.
            _unLoadLevel.Unlisten(_stack.Unload);
        }
    }
}

// Stand-in for Zenject's SceneContext: runs a scene's installers (its container a child of the project's), injects the scene,
// ticks each frame, disposes on scene unload.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
    public class SceneContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();
        public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();

        private bool _disposed;
        private ITickable[] _tickables;
        private ILateTickable[] _lateTickables;

        public DiContainer Container { get; private set; }

        public void Run()
        {
            Container = new DiContainer(ProjectContext.Instance != null ? ProjectContext.Instance.Container : null);
            foreach (var installer in Installers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (var installer in ScriptableObjectInstallers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            foreach (var behaviour in SceneObjects.MonoBehaviours())
            {
                Container.Inject(behaviour);
            }
            Container.ResolveNonLazy();
            _tickables = Container.Resolve<ITickable[]>();
            _lateTickables = Container.Resolve<ILateTickable[]>();
            Engine.SceneUnloading += Dispose;
        }

        private void Update()
        {
            foreach (var tickable in _tickables)
            {
                tickable.Tick();
            }
        }

        private void LateUpdate()
        {
            foreach (var tickable in _lateTickables)
            {
                tickable.LateTick();
            }
        }

        public void Dispose()
        {
            if (_disposed || Container == null)
            {
                return;
            }
            _disposed = true;
            Engine.SceneUnloading -= Dispose;
            // Zenject calls Dispose and LateDispose only on objects bound to those interfaces.
            // This stub calls them on every such object handed out by an AsSingle binding, in
            // first-resolve order, and then disposes the injected views.
            var resolved = Container.Resolved.ToList();
            foreach (var disposable in resolved.OfType<IDisposable>())
            {
                disposable.Dispose();
            }
            foreach (var disposable in resolved.OfType<ILateDisposable>())
            {
                disposable.LateDispose();
            }
            foreach (var view in Container.Views.ToList())
            {
                view.Dispose();
            }
        }
    }
}

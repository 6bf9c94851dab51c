// Stand-in for Zenject's SceneContext: runs a scene's installers, injects the scene, disposes on scene unload.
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

        public static SceneContext Current { get; private set; }

        public DiContainer Container { get; private set; }

        public void Run()
        {
            Current = this;
            Container = new DiContainer();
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
            Engine.SceneUnloading += Dispose;
        }

        public void Dispose()
        {
            if (_disposed || Container == null)
            {
                return;
            }
            _disposed = true;
            Engine.SceneUnloading -= Dispose;
            var resolved = Container.Resolved.ToList();
            foreach (var disposable in resolved.OfType<IDisposable>())
            {
                disposable.Dispose();
            }
            foreach (var disposable in resolved.OfType<ILateDisposable>())
            {
                disposable.LateDispose();
            }
        }
    }
}

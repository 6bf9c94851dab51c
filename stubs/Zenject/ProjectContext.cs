// Stand-in for Zenject's ProjectContext: the app's context, made once and kept across scene loads; its
// container is the parent of each scene's.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
    public class ProjectContext : MonoBehaviour
    {
        public List<MonoInstaller> Installers = new List<MonoInstaller>();

        public static ProjectContext Instance { get; private set; }

        public DiContainer Container { get; private set; }

        public void Run()
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            Container = new DiContainer();
            foreach (var installer in Installers)
            {
                Container.Inject(installer);
                installer.InstallBindings();
            }
            Container.ResolveNonLazy();
        }
    }
}

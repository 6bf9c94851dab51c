using UnityEngine;
using Xunit;
using Zenject;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // A fresh engine and a scene context running the given installers, as a scene would.
    public static class Contexts
    {
        public static DiContainer Context(params System.Type[] installers)
        {
            Engine.Reset();
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            foreach (var installer in installers)
            {
                context.Installers.Add((MonoInstaller)context.gameObject.AddComponent(installer));
            }
            context.Run();
            return context.Container;
        }
    }
}

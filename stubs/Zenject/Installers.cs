// Stand-in for Zenject's installers: MonoInstaller and ScriptableObjectInstaller<TDerived>.
using UnityEngine;

namespace Zenject
{
    public class MonoInstaller : MonoBehaviour
    {
        [Inject]
        protected DiContainer Container;

        public virtual void InstallBindings()
        {
        }
    }

    /// <summary>
    /// Zenject's version has an injected Container; this one has none.
    /// </summary>
    public class ScriptableObjectInstaller : ScriptableObject
    {
        public virtual void InstallBindings()
        {
        }
    }

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller
    {
    }
}

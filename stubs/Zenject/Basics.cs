// Stand-in for Zenject's small types: [Inject], ZenjectException, ILateDisposable, IFactory<T>, ITickable, ILateTickable.
using System;

namespace Zenject
{
    /// <summary>
    /// Zenject's [Inject] also carries Id and Optional; this one carries nothing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method)]
    public class InjectAttribute : Attribute
    {
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }
    }

    public interface ILateDisposable
    {
        void LateDispose();
    }

    public interface IFactory<T>
    {
        T Create();
    }

    public interface ITickable
    {
        void Tick();
    }

    public interface ILateTickable
    {
        void LateTick();
    }
}

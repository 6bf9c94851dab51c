// Stand-in for Zenject's (old style) signals: Signal<TDerived>, Signal<P1, TDerived>, Signal<P1, P2, TDerived>.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public interface ISignal
    {
        void Fire();
        int NumHandlers { get; }
        bool HasHandler { get; }
    }

    public interface ISignal<TParam1>
    {
        void Fire(TParam1 p1);
        int NumHandlers { get; }
        bool HasHandler { get; }
    }

    public abstract class Signal<TDerived> : ISignal
    {
        private readonly List<Action> _listeners = new List<Action>();

        public int NumHandlers => _listeners.Count;
        public bool HasHandler => _listeners.Count > 0;

        /// <summary>
        /// Zenject's Listen rejects a listener that was already added, and its Unlisten asserts
        /// that the listener was there. This stub adds duplicates, so one Fire can call a listener
        /// twice, and it quietly ignores a missing listener on Unlisten.
        /// </summary>
        public void Listen(Action listener)
        {
            _listeners.Add(listener);
        }

        public void Unlisten(Action listener)
        {
            _listeners.Remove(listener);
        }

        public void Fire()
        {
            foreach (var listener in _listeners.ToArray())
            {
                listener();
            }
        }
    }

    public abstract class Signal<TParam1, TDerived> : ISignal<TParam1>
    {
        private readonly List<Action<TParam1>> _listeners = new List<Action<TParam1>>();

        public int NumHandlers => _listeners.Count;
        public bool HasHandler => _listeners.Count > 0;

        public void Listen(Action<TParam1> listener)
        {
            _listeners.Add(listener);
        }

        public void Unlisten(Action<TParam1> listener)
        {
            _listeners.Remove(listener);
        }

        public void Fire(TParam1 p1)
        {
            foreach (var listener in _listeners.ToArray())
            {
                listener(p1);
            }
        }
    }

    public abstract class Signal<TParam1, TParam2, TDerived>
    {
        private readonly List<Action<TParam1, TParam2>> _listeners = new List<Action<TParam1, TParam2>>();

        public void Listen(Action<TParam1, TParam2> listener)
        {
            _listeners.Add(listener);
        }

        public void Unlisten(Action<TParam1, TParam2> listener)
        {
            _listeners.Remove(listener);
        }

        public void Fire(TParam1 p1, TParam2 p2)
        {
            foreach (var listener in _listeners.ToArray())
            {
                listener(p1, p2);
            }
        }
    }
}

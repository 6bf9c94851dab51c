/*
 * Defines the back signal and two single-listener open signals: one without a payload, and one
 * carrying a value of type TX for windows that take one. Each OpenSignal holds at most one
 * listener. Listen replaces any earlier listener and Unlisten clears it, so NumHandlers is only
 * ever 0 or 1. The window type T only types the listener.
 */
using Acme.Gui.Interfaces;
using ModestTree;
using Zenject;

namespace Acme.Gui.Signals
{
    public class OnBack : Signal<OnBack>
    {
    }


    public class OpenSignal<T> : ISignal, ILateDisposable where T : IWindowManager
    {
        public delegate void Listener<in TL>() where TL : IWindowManager;

        private Listener<T> _listener;
        private bool _hasDisposed;

        #region ISignal

        void ILateDisposable.LateDispose()
        {
            // Asserts on a second dispose. After disposal the listener is dropped, so Fire does
            // nothing.
            Assert.That(!_hasDisposed, "Tried to dispose signal '{0}' twice", GetType().Name);
            _hasDisposed = true;
            _listener = null;
        }

        public void Fire()
        {
            // With no listener, firing does nothing.
            if (_listener != null)
                _listener();
        }

        public int NumHandlers { get; private set; }

        public bool HasHandler { get; private set; }
        #endregion

        public void Listen(Listener<T> listener)
        {
            // Replaces rather than adds, so a second Listen call drops the first listener.
            _listener = listener;
            NumHandlers = 1;
            HasHandler = true;
        }

        public void Unlisten()
        {
            _listener = null;
            NumHandlers = 0;
            HasHandler = false;
        }

    }


    public class OpenSignal<T, TX> : ISignal<TX>, ILateDisposable where T : IWindowManager, IOpen<TX>
    {
       public delegate void Listener<TL,TY>(TX value) where TL : IWindowManager, IOpen<TX>;

        private Listener<T,TX> _listener;
        private bool _hasDisposed;

        #region ISignal

        void ILateDisposable.LateDispose()
        {
            Assert.That(!_hasDisposed, "Tried to dispose signal '{0}' twice", GetType().Name);
            _hasDisposed = true;
            _listener = null;
        }

        public void Fire(TX value)
        {
            if (_listener != null)
                _listener(value);
        }

        public int NumHandlers { get; private set; }

        public bool HasHandler { get; private set; }
        #endregion

        public void Listen(Listener<T, TX> listener)
        {
            // Same single-listener rule as the payload-free signal: a new listener replaces the
            // old one.
            _listener = listener;
            NumHandlers = 1;
            HasHandler = true;
        }

        public void Unlisten()
        {
            _listener = null;
            NumHandlers = 0;
            HasHandler = false;
        }

    }
}

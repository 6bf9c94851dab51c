/*
 * Click-forwarding button with no sound. Listen stores a single callback and registers Click with
 * the object's click handler, optionally adding a press handler. Unlisten removes both handlers.
 */
using UnityEngine;
using Acme.Helpers;
using System;

namespace Survival.Widgets
{
    public class RealSimpleButton : MonoBehaviour
    {
        private Action _callback;

        public virtual void Listen(Action click)
        {
            _callback = click;
            gameObject.ListenClick(Click);
        }

        public virtual void Listen(Action click, Action<bool> press)
        {
            _callback = click;
            gameObject.ListenClick(Click);
            gameObject.ListenPress(press);
        }

        public virtual void Unlisten()
        {
            if (!gameObject)
                return;

            gameObject.UnlistenClick();
            gameObject.UnlistenPress();
        }

        protected virtual void Click()
        {
            // _callback is assigned only in Listen, so a click before Listen has no callback to
            // invoke.
            _callback();
        }
    }
}

/*
 * Keeps the stack of open windows and decides what the window below sees when one opens or closes.
 * A full window hides the one under it. A pop-up only stops the window under it from listening, so
 * that window stays visible behind the pop-up. Closing a window reverses whichever of these was
 * done. _top mirrors the stack's peak, and Push and Unload act on it.
 */
using System;
using System.Collections.Generic;
using Acme.Gui.Interfaces;

namespace Acme.Gui.Controllers
{
    public class NavigationStack
    {
        private readonly Stack<IWindowManager> _stack = new Stack<IWindowManager>();
        private IWindowManager _top;

        public void Push(IWindowManager controller)
        {
            if (controller is IPopUp)
            {
                // A pop-up pushed first, or first after an unload, has no window below it.
                if (_top != null)
                {
                    _top.Unlisten();
                }
            }
            else if (_top != null)
            {
                _top.Hide();
            }

            _stack.Push(controller);
            _top = controller;
            _top.Show();
        }

        public void Push<T>(IWindowManager controller, T value)
        {
            var controllerValue = controller as IOpen<T>;
            if (controllerValue == null)
            {
                throw new Exception("This window need to inhereited from IOpen<T> class for open");
            }

            // Open receives the value before Push calls Show, so the window can set itself up from
            // it before it appears.
            controllerValue.Open(value);
            Push(controller);
        }

        public void Pop()
        {
            // The bottom window is never popped, so a back request with one window open does
            // nothing.
            if (_stack.Count == 1)
            {
                return;
            }

            var controller = _stack.Pop();
            controller.Hide();
            _top = _stack.Peek();
            if (controller is IPopUp)
            {
                _top.Listen();
            }
            else
            {
                _top.Show();
            }
        }

        public void Unload()
        {
            // Clears without hiding anything. Only the top window is told to stop listening, and
            // nulling _top means the next Push does not touch a window from the unloaded level.
            _stack.Clear();
            if (_top != null)
            {
                _top.Unlisten();
                _top = null;
            }
        }
    }
}

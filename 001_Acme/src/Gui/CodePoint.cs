/*
 * Opens window T as soon as Zenject injects this object, by firing the signal that the windows
 * controller returns for it.
 */
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Zenject;

namespace Acme.Gui
{
    public class CodePoint<T> where T : IWindowManager
    {
        [Inject]
        private void Enter(WindowsController windows)
        {
            windows.Window<T>().Fire();
        }
    }
}

using Acme.Gui.Interfaces;

namespace Acme.Gui.Abstractions
{
    /// <summary>
    /// Window logic over one view: Show shows the view and listens once it is shown, Hide stops
    /// listening and hides it.
    /// </summary>
    public abstract class AbstractWindowManager : IWindowManager
    {
        private readonly AbstractWindowPrefab _view;

        protected AbstractWindowManager(AbstractWindowPrefab view)
        {
            _view = view;
        }

        public virtual void Show()
        {
            _view.Show(Listen);
        }

        public virtual void Hide()
        {
            Unlisten();
            _view.Hide(() => { });
        }

        public abstract void Listen();

        public virtual void Unlisten()
        {
            _view.Unlisten();
        }
    }
}

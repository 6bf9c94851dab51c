using System.Linq;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Survival.Views;

namespace Survival.Windows
{
    /// <summary>
    /// The backpack window, opened with the Uid of one of its tabs: that tab is attached into the
    /// main area while the window is shown; closing it goes back.
    /// </summary>
    public class BackpackManager : AbstractWindowManager, IOpen<string>
    {
        private readonly BackpackView _view;
        private readonly IBackpack[] _tabs;
        private readonly OnBack _back;

        private IBackpack _tab;

        public BackpackManager(BackpackView view, IBackpack[] tabs, OnBack back) : base(view)
        {
            _view = view;
            _tabs = tabs;
            _back = back;
        }

        public void Open(string uid)
        {
            _tab = _tabs.First(x => x.Uid == uid);
        }

        public override void Show()
        {
            _view.AttachMain(_tab);
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
            _tab.Detach();
        }

        public override void Listen()
        {
            _view.Listen(OnClose);
            _tab.Listen();
        }

        public override void Unlisten()
        {
            _tab.Unlisten();
            base.Unlisten();
        }

        private void OnClose()
        {
            _back.Fire();
        }
    }
}

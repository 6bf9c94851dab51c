/*
 * Shows the restore window, always in its no-internet state here. Show hooks the close button and
 * pauses the game. Closing unpauses and then fires the back signal. Listen re-registers the same
 * close handler.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Signals;
using JetBrains.Annotations;
using Survival.Signals;
using Zenject;

namespace Survival.RestoreStatus
{
    [UsedImplicitly]
    public class RestoreManager : AbstractWindowManager
    {
        private readonly RestoreView _view;
        private readonly OnBack _onBack;
        private readonly Pause _onPause;

        public RestoreManager(RestoreView view, OnBack onBack, Pause onPause) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _onPause = onPause;
        }

        public override void Show()
        {
            _view.NoInternet();
            _view.Listen(OnClose);
            // The game is paused before the window is shown.
            _onPause.Fire(true);
            base.Show();
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void Listen()
        {
            _view.Listen(OnClose);
        }

        private void OnClose()
        {
            _onPause.Fire(false);
            _onBack.Fire();
        }
    }
}

/*
 * Popup window that, when opened with a station instance, lists that station's recipes; its close
 * button fires the back signal.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Survival.Models;
using Survival.Views;

namespace Survival.Windows
{
    public class RecipesWindowManager : AbstractWindowManager, IPopUp, IOpen<StationInstance>
    {
        private readonly RecipesWindowView _view;
        private readonly OnBack _back;

        public RecipesWindowManager(RecipesWindowView view, OnBack back) : base(view)
        {
            _view = view;
            _back = back;
        }

        public void Open(StationInstance station)
        {
            // Open only refreshes the list; the station must not be null, since its Recipes are
            // read.
            _view.Refresh(station.Recipes);
        }

        public override void Listen()
        {
            _view.Listen(OnClose);
        }

        private void OnClose()
        {
            _back.Fire();
        }
    }
}

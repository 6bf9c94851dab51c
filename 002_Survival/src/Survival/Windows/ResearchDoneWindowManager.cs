/*
 * Popup that shows a finished research recipe's icon with its localized name and description, both
 * looked up by the recipe Uid.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Survival.Views;
using Things.Models;

namespace Survival.Windows
{
    public class ResearchDoneWindowManager : AbstractWindowManager, IPopUp, IOpen<Recipe>
    {
        private readonly ResearchDoneWindow _view;
        private readonly LocalizationManager _localization;
        private readonly OnBack _back;

        public ResearchDoneWindowManager(ResearchDoneWindow view, LocalizationManager localization, OnBack back) : base(view)
        {
            _view = view;
            _localization = localization;
            _back = back;
        }

        public override void Listen()
        {
            // The back signal's Fire is the button handler itself, so pressing it closes the popup
            // through that signal.
            _view.Listen(_back.Fire);
        }

        public void Open(Recipe value)
        {
            _view.Set(value.Icon, _localization.Get(value.Uid, "Name"), _localization.Get(value.Uid, "Description"));
        }
    }
}

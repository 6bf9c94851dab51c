using Acme.Gui.Abstractions;
using Survival.Views;

namespace Survival.Windows
{
    /// <summary>
    /// The HUD window, the Game scene's first: shown, it attaches the HUD panels to its view and
    /// listens them while it is on top.
    /// </summary>
    public class HudManager : AbstractWindowManager
    {
        private readonly HudView _view;
        private readonly IHud[] _panels;

        public HudManager(HudView view, IHud[] panels) : base(view)
        {
            _view = view;
            _panels = panels;
        }

        public override void Show()
        {
            foreach (var panel in _panels)
            {
                panel.Attach(_view.transform);
            }

            base.Show();
        }

        public override void Listen()
        {
            foreach (var panel in _panels)
            {
                panel.Listen();
            }
        }

        public override void Unlisten()
        {
            foreach (var panel in _panels)
            {
                panel.Unlisten();
            }

            base.Unlisten();
        }
    }
}

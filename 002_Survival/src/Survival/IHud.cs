using Acme.Gui.Interfaces;

namespace Survival
{
    /// <summary>
    /// A panel of the HUD.
    /// </summary>
    public interface IHud : IPanel
    {
    }
}

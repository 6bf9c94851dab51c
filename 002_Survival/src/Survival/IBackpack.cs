using Acme.Gui.Interfaces;

namespace Survival
{
    /// <summary>
    /// A tab of the backpack window.
    /// </summary>
    public interface IBackpack : IPanel
    {
    }
}

using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Fired after each craft, so the crafting views redraw.
    /// </summary>
    public class ItemCrafted : Signal<ItemCrafted>
    {
    }
}

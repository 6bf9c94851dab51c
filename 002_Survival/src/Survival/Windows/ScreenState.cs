namespace Survival.Windows
{
    /// <summary>
    /// Which screen covers the HUD; none means the HUD is in play.
    /// </summary>
    public enum ScreenState
    {
        none,
        backpack,
        crafting,
        station,
        window
    }
}

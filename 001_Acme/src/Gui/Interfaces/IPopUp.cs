namespace Acme.Gui.Interfaces
{
    /// <summary>
    /// Marks a window that leaves the one below it visible; NavigationStack only stops that one's input.
    /// </summary>
    public interface IPopUp
    {
    }
}

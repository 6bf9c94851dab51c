namespace Acme.Gui.Interfaces
{
    /// <summary>
    /// A window as NavigationStack drives it: shown and hidden as a whole, and listening to input only
    /// while it is on top.
    /// </summary>
    public interface IWindowManager
    {
        void Show();
        void Hide();
        void Listen();
        void Unlisten();
    }
}

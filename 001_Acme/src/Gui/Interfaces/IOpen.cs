namespace Acme.Gui.Interfaces
{
    /// <summary>
    /// A window that takes a value before it is shown.
    /// </summary>
    public interface IOpen<in T>
    {
        void Open(T value);
    }
}

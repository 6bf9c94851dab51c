namespace Spreadsheets.Stepables
{
    /// <summary>
    /// Stepped once per frame while not paused.
    /// </summary>
    public interface IStepable
    {
        bool IsPaused { get; }
        void Step();
    }
}

namespace Spreadsheets.Stepables
{
    /// <summary>
    /// Stepped once per frame after the others, while not paused.
    /// </summary>
    public interface ILateStepable
    {
        bool IsPaused { get; }
        void LateStep();
    }
}

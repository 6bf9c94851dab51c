using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// True pauses the game, false resumes it.
    /// </summary>
    public class Pause : Signal<bool, Pause>
    {
    }
}

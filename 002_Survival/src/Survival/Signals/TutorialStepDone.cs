using Zenject;

namespace Survival.Signals
{
    /// <summary>
    /// Fired with the uid of a tutorial step the player has done.
    /// </summary>
    public class TutorialStepDone : Signal<string, TutorialStepDone>
    {
    }
}

/*
 * Bridges Zenject's per-frame Tick and LateTick to the game's steppable objects, which arrive as
 * injected arrays. Tick calls Step on each unpaused IStepable in array order, and LateTick does
 * the same with LateStep. IsPaused is read on every call, so a pause takes effect on the next
 * frame.
 */
using Zenject;

namespace Spreadsheets.Stepables
{
    /// <summary>
    /// Each frame steps every IStepable, then late-steps every ILateStepable, skipping the paused ones.
    /// </summary>
    public class Stepper : ITickable, ILateTickable
    {
        private readonly IStepable[] _stepables;
        private readonly ILateStepable[] _lateStepables;

        public Stepper(IStepable[] stepables, ILateStepable[] lateStepables)
        {
            _stepables = stepables;
            _lateStepables = lateStepables;
        }

        public void Tick()
        {
            foreach (var stepable in _stepables)
            {
                if (!stepable.IsPaused)
                {
                    stepable.Step();
                }
            }
        }

        public void LateTick()
        {
            foreach (var stepable in _lateStepables)
            {
                if (!stepable.IsPaused)
                {
                    stepable.LateStep();
                }
            }
        }
    }
}

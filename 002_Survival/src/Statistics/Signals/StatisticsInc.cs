using Zenject;

namespace Statistics.Signals
{
    /// <summary>
    /// Fired with a statistics key to count one more of it.
    /// </summary>
    public class StatisticsInc : Signal<string, StatisticsInc>
    {
    }
}

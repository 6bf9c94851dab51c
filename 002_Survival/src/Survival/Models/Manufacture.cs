namespace Survival.Models
{
    /// <summary>
    /// The running production of a station: Estimaged is the seconds left, 0 when idle.
    /// </summary>
    public class Manufacture
    {
        public StationRecipe Recipe { get; internal set; }
        public long Start { get; internal set; }
        public long Estimaged { get; internal set; }
    }
}

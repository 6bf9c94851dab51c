namespace Survival.Models
{
    /// <summary>
    /// Health, hunger and thirst, each out of 100; the indexer gives them in that order.
    /// </summary>
    public class PlayerStatus
    {
        private readonly Status[] _statuses;

        public PlayerStatus()
        {
            Health = new Status("Health", 100);
            Hunger = new Status("Hunger", 100);
            Thirst = new Status("Thirst", 100);
            _statuses = new[] { Health, Hunger, Thirst };
        }

        public Status Health { get; private set; }
        public Status Hunger { get; private set; }
        public Status Thirst { get; private set; }

        public Status this[int index]
        {
            get { return _statuses[index]; }
        }
    }
}

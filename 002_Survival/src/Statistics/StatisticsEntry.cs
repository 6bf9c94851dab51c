using System;

namespace Statistics
{
    /// <summary>
    /// One counted key: Count over all lives, Total in this life.
    /// </summary>
    [Serializable]
    public class StatisticsEntry
    {
        public string Key;
        public int Count;
        public int Total;
    }
}

using System;

namespace Other {
    public static class TimeManager {
        /// <summary>
        /// Seconds for analytics, rounded to the nearest 5 whole seconds (12.4 -> "10", 12.5 -> "15", negative -> "0").
        /// </summary>
        public static string RoundTime(double seconds) {
            return ((long) Math.Round(Math.Max(0, seconds) / 5, MidpointRounding.AwayFromZero) * 5).ToString();
        }
    }
}

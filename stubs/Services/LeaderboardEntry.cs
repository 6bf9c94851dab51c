// Stand-in for a game-services leaderboard row (Survival.Models.LeaderboardEntry).
namespace Survival.Models
{
    public class LeaderboardEntry
    {
        public int Position;
        public string Nickname;
        public int Score;
        public bool User;
    }
}

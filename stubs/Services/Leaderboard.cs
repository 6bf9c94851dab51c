// Stand-in for the game-services leaderboard (Survival.Models.Leaderboard): the scores given on this machine, kept in PlayerPrefs as JSON.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Survival.Models
{
    public class Leaderboard
    {
        public const string Key = "Leaderboard.Scores";
        public const string Nickname = "Player";

        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };

        public LeaderboardEntry[] Entries { get; private set; } = new LeaderboardEntry[0];

        // Entries: the earlier scores, best first, then empty rows (score 0) up to count; then the new score is stored.
        // The new score is left out because the caller writes the player's "YOU" row into Entries itself.
        public void Load(int count, long score)
        {
            var scores = Stored();
            var ranked = scores.OrderByDescending(x => x.Score).Take(count).ToList();
            while (ranked.Count < count)
            {
                ranked.Add(new LeaderboardEntry { Nickname = "" });
            }
            for (var i = 0; i < ranked.Count; i++)
            {
                ranked[i].Position = i + 1;
            }
            Entries = ranked.ToArray();

            scores.Add(new LeaderboardEntry { Nickname = Nickname, Score = (int)Math.Min(score, int.MaxValue) });
            PlayerPrefs.SetString(Key, JsonSerializer.Serialize(scores, Options));
        }

        private static List<LeaderboardEntry> Stored()
        {
            var json = PlayerPrefs.GetString(Key, "");
            return json == "" ? new List<LeaderboardEntry>() : JsonSerializer.Deserialize<List<LeaderboardEntry>>(json, Options);
        }
    }
}

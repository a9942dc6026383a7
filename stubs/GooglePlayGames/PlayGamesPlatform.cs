// Stand-in for the sign-in and leaderboard service (Google Play Games). The local player is signed
// in at once; reported achievements and the best score per leaderboard are kept in memory, and
// ShowLeaderboardUI records which leaderboard is on screen.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
        public class Builder
        {
            public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(); }
        }
    }
}

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }

        class Achievement : IAchievement
        {
            public string id { get; set; }
            public double percentCompleted { get; set; }
        }

        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; private set; }

        public readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        public readonly Dictionary<string, long> BestScores = new Dictionary<string, long>();
        /// <summary>
        /// The leaderboard on screen, or null.
        /// </summary>
        public string ShownLeaderboard;

        public ILocalUser localUser { get; } = new LocalUser();

        public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration configuration)
        {
            Instance = new PlayGamesPlatform();
        }

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(Achievements.Select(a => (IAchievement)new Achievement { id = a.Key, percentCompleted = a.Value }).ToArray());
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Achievements[achievementID] = progress;
            callback(true);
        }

        public void ReportScore(long score, string board, Action<bool> callback)
        {
            BestScores[board] = Math.Max(score, BestScores.GetValueOrDefault(board));
            callback(true);
        }

        public void ShowLeaderboardUI(string leaderboardId)
        {
            ShownLeaderboard = leaderboardId;
        }
    }
}

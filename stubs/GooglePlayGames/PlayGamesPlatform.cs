// Stand-in for the Google Play Games plugin, not the real plugin: sign-in succeeds unless the
// environment variable PLAY_GAMES_OFFLINE is 1 (the network is down); reported scores and
// achievements are kept and printed when their screens are shown.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : ISocialPlatform, ILocalUser
    {
        public static PlayGamesPlatform Instance { get; private set; } = new PlayGamesPlatform();

        bool signedIn;
        public readonly Dictionary<string, long> scores = new Dictionary<string, long>();
        public readonly List<string> achievements = new List<string>();

        // Makes this the platform behind Social.
        public static void Activate() { Social.Active = Instance; }

        public ILocalUser localUser { get { return this; } }

        public bool authenticated { get { return signedIn; } }

        public void Authenticate(Action<bool> callback)
        {
            signedIn = Environment.GetEnvironmentVariable("PLAY_GAMES_OFFLINE") != "1";
            Console.WriteLine(signedIn ? "[Play Games] signed in" : "[Play Games] sign-in failed: no network");
            callback(signedIn);
        }

        public void SignOut() { signedIn = false; }

        // A board keeps the best score reported to it.
        public void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!scores.TryGetValue(board, out best) || score > best) scores[board] = score;
            callback(true);
        }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (progress >= 100 && !achievements.Contains(achievementID)) achievements.Add(achievementID);
            callback(true);
        }

        public void ShowLeaderboardUI()
        {
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, long> pair in scores) lines.Add(pair.Key + " " + pair.Value);
            Console.WriteLine("[Play Games] leaderboard: " + (lines.Count == 0 ? "no score yet" : string.Join(", ", lines)));
        }

        public void ShowAchievementsUI()
        {
            Console.WriteLine("[Play Games] achievements: " + (achievements.Count == 0 ? "none yet" : string.Join(", ", achievements)));
        }

        internal static void Reset()
        {
            Instance = new PlayGamesPlatform();
            Social.Active = null;
        }
    }
}

// Stand-in for the Unity engine's Social API (sign-in, achievements, leaderboards). It signs in at
// once, unless the environment variable SIGN_IN_REFUSE is set, when every sign-in fails. Reports
// succeed only when signed in; they are logged and kept in reportedProgress / reportedScores.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser { get; } = new LocalUser();

        /// <summary>Stand-in only: every achievement progress reported while signed in, in order.</summary>
        public static readonly List<(string achievementID, double progress)> reportedProgress = new List<(string, double)>();

        /// <summary>Stand-in only: every leaderboard score reported while signed in, in order.</summary>
        public static readonly List<(string board, long score)> reportedScores = new List<(string, long)>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool success = localUser.authenticated;
            if (success) reportedProgress.Add((achievementID, progress));
            Debug.Log("Social: achievement " + achievementID + " progress " + progress + (success ? " reported" : " not reported (not signed in)"));
            callback?.Invoke(success);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            bool success = localUser.authenticated;
            if (success) reportedScores.Add((board, score));
            Debug.Log("Social: leaderboard " + board + " score " + score + (success ? " reported" : " not reported (not signed in)"));
            callback?.Invoke(success);
        }

        public static void ShowAchievementsUI()
        {
            Debug.Log("Social: achievements shown (" + reportedProgress.Count + " reported)");
        }

        public static void ShowLeaderboardUI()
        {
            Debug.Log("Social: leaderboards shown (" + reportedScores.Count + " scores reported)");
        }

        sealed class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public string id { get { return authenticated ? "local-player" : "0"; } }

            public string userName { get { return authenticated ? "Player" : ""; } }

            public void Authenticate(Action<bool, string> callback)
            {
                authenticated = string.IsNullOrEmpty(Environment.GetEnvironmentVariable("SIGN_IN_REFUSE"));
                callback(authenticated, authenticated ? "" : "sign-in refused (SIGN_IN_REFUSE is set)");
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string id { get; }
        string userName { get; }
        void Authenticate(Action<bool, string> callback);
    }
}

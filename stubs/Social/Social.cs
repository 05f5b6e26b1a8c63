// Stand-in for UnityEngine.Social and UnityEngine.SocialPlatforms: a local player who signs in; scores and achievement progress kept in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
        Texture2D image { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        void Authenticate(Action<bool> callback);
        void LoadFriends(Action<bool> callback);
        IUserProfile[] friends { get; }
        bool authenticated { get; }
        bool underage { get; }
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        string formattedValue { get; }
        int rank { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public string userName => Environment.UserName;
            public string id => "local";
            public Texture2D image => null;    // no profile picture
            public IUserProfile[] friends { get; } = new IUserProfile[0];
            public bool authenticated { get; set; }
            public bool underage => false;
            /// <summary>
            /// Sign-in always succeeds at once here, with no dialog. On a device the platform can
            /// fail or be refused.
            /// </summary>
            public void Authenticate(Action<bool> callback) { authenticated = true; callback(true); }
            public void LoadFriends(Action<bool> callback) => callback(authenticated);
        }

        class Score : IScore
        {
            public string userID { get; set; }
            public long value { get; set; }
            public string formattedValue => value.ToString("N0");    // grouped, as the service shows it: "1,234"
            /// <summary>
            /// The local player is the only entry, so the rank is fixed at 1. A real leaderboard
            /// gives the player's place.
            /// </summary>
            public int rank => 1;
        }

        static LocalUser s_localUser = new LocalUser();
        static readonly Dictionary<string, long> s_bestScores = new Dictionary<string, long>();
        /// <summary> Achievement progress (percent) reported, by achievement id; for the host and tests. </summary>
        public static readonly Dictionary<string, double> Achievements = new Dictionary<string, double>();
        /// <summary> The service screens shown ("Achievements", "Leaderboard"), oldest first; for the host and tests. </summary>
        public static readonly List<string> Shown = new List<string>();

        static Social()
        {
            Engine.OnReset += () => { s_localUser = new LocalUser(); s_bestScores.Clear(); Achievements.Clear(); Shown.Clear(); };
        }

        public static ILocalUser localUser => s_localUser;

        /// <summary> Keeps the player's best score on the leaderboard. </summary>
        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (s_localUser.authenticated && (!s_bestScores.TryGetValue(board, out var best) || score > best)) s_bestScores[board] = score;
            callback?.Invoke(s_localUser.authenticated);
        }

        /// <summary> The leaderboard's entries: only the local player's best score is on it. </summary>
        public static void LoadScores(string board, Action<IScore[]> callback)
        {
            bool has = s_localUser.authenticated && s_bestScores.ContainsKey(board);
            callback(has ? new IScore[] { new Score { userID = s_localUser.id, value = s_bestScores[board] } } : new IScore[0]);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            if (s_localUser.authenticated && (!Achievements.TryGetValue(achievementID, out var old) || progress > old)) Achievements[achievementID] = progress;
            // Google Play Games answers on a later frame, after the caller has gone on
            bool success = s_localUser.authenticated;
            if (callback != null) Engine.NextFrame(() => callback(success));
        }

        public static void ShowAchievementsUI() => ShowUI("Achievements");
        public static void ShowLeaderboardUI() => ShowUI("Leaderboard");
        static void ShowUI(string name) { Shown.Add(name); Debug.Log("Social: " + name + " shown"); }
    }
}

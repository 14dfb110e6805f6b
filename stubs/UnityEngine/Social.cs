// Stand-in for the platform's game service, its sign-in and leaderboards (UnityEngine.Social,
// UnityEngine.SocialPlatforms). Not rebuilt: boards keep the scores reported while the program runs, a
// user's best (lowest: this game's boards are times) once, ranked; every report is written to the log.
// Sign-in and board loads fail while the setting SOCIAL_OFFLINE is 1, as on a device with no connection.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    /// <summary>
    /// Unity's IScore also carries the board ID, a date, a formatted value and a ReportScore
    /// method; this one has only the user, the value and the rank.
    /// </summary>
    public interface IUserProfile
    {
        string userName { get; }
        string id { get; }
    }

    public interface ILocalUser : IUserProfile
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IScore
    {
        string userID { get; }
        long value { get; }
        int rank { get; }
    }

    /// <summary>
    /// Unity's ILeaderboard also has a user scope, range, time scope, title and loading flag; this
    /// one has none of them and loads every stored score of the board unfiltered.
    /// </summary>
    public interface ILeaderboard
    {
        string id { get; set; }
        IScore[] scores { get; }
        IScore localUserScore { get; }
        void LoadScores(Action<bool> callback);
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public string userName => "Player";
            public string id => "local";
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = !Offline;
                Debug.Log("[game service] sign-in " + (authenticated ? "succeeded" : "failed"));
                callback(authenticated);
            }
        }

        record Score(string userID, long value, int rank) : IScore;

        class Leaderboard : ILeaderboard
        {
            public string id { get; set; }
            public IScore[] scores { get; private set; } = new IScore[0];
            public IScore localUserScore { get; private set; }

            public void LoadScores(Action<bool> callback)
            {
                if (!Offline && boards.TryGetValue(id, out var best))
                {
                    scores = best.OrderBy(s => s.Value).Select((s, i) => (IScore)new Score(s.Key, s.Value, i + 1)).ToArray();
                    localUserScore = scores.FirstOrDefault(s => s.userID == user.id);
                }
                callback(!Offline);
            }
        }

        static LocalUser user = new LocalUser();
        static readonly Dictionary<string, Dictionary<string, long>> boards = new Dictionary<string, Dictionary<string, long>>();
        static bool Offline => Environment.GetEnvironmentVariable("SOCIAL_OFFLINE") == "1";

        public static ILocalUser localUser => user;
        public static ILeaderboard CreateLeaderboard() => new Leaderboard();

        public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) =>
            callback(userIDs.Where(i => i == user.id).Select(i => (IUserProfile)user).ToArray());

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Debug.Log("[game service] score " + score + " reported to " + board);
            if (!boards.TryGetValue(board, out var best)) boards[board] = best = new Dictionary<string, long>();
            best[user.id] = best.TryGetValue(user.id, out long old) ? Math.Min(old, score) : score;
            callback(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("[game service] achievement " + achievementID + " at " + progress + "%");
            callback(true);
        }

        internal static void Reset()
        {
            user = new LocalUser();
            boards.Clear();
        }
    }
}

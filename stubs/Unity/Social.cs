// Stand-in for the sign-in and achievement service behind Unity's Social API (Google Play Games on the
// device): signs in when asked, keeps what is reported and answers it back; nothing leaves the machine.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface IAchievement
    {
        string id { get; }
        double percentCompleted { get; }
        bool completed { get; }
        bool hidden { get; }
        DateTime lastReportedDate { get; }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            /// <summary>
            /// Always succeeds and answers before returning, with no sign-in shown. The real
            /// service can refuse or call back later.
            /// </summary>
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
            public bool completed { get { return percentCompleted >= 100; } }
            public bool hidden { get { return false; } }
            public DateTime lastReportedDate { get; set; }
        }

        static LocalUser user = new LocalUser();
        static Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
        // The best score reported to each leaderboard (the service's record).
        public static Dictionary<string, long> scores = new Dictionary<string, long>();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            // Progress above 100 is stored as 100, and the callback gets true every time.
            Progress(achievementID).percentCompleted = Math.Min(progress, 100);
            callback(true);
        }

        internal static void IncrementProgress(string achievementID, double steps)
        {
            Achievement achievement = Progress(achievementID);
            achievement.percentCompleted = Math.Min(achievement.percentCompleted + steps, 100);
        }

        static Achievement Progress(string id)
        {
            if (!achievements.ContainsKey(id))
                achievements[id] = new Achievement { id = id };
            achievements[id].lastReportedDate = DateTime.Now;
            return achievements[id];
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            long best;
            if (!scores.TryGetValue(board, out best) || score > best)
                scores[board] = score;
            callback(true);
        }

        public static void LoadAchievements(Action<IAchievement[]> callback)
        {
            callback(new List<IAchievement>(achievements.Values).ToArray());
        }

        internal static void Reset()
        {
            user = new LocalUser();
            achievements.Clear();
            scores.Clear();
        }
    }
}

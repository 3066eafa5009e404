// Stand-in for Unity's Social API (UnityEngine, UnityEngine.SocialPlatforms): a local platform that signs a local
// player in and records the achievements reported, logging each; plus the UnityEngine.Analytics namespace.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        string userName { get; }
        void Authenticate(Action<bool> callback);
    }

    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportProgress(string achievementID, double progress, Action<bool> callback);
        void ShowAchievementsUI();
    }

    public class LocalUser : ILocalUser
    {
        public bool authenticated { get; private set; }
        public string userName { get { return "Local player"; } }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            Debug.Log("Signed in: " + userName);
            callback?.Invoke(true);
        }
    }

    /// <summary>The local social platform: achievements are kept in memory for this run of the program.</summary>
    public class Local : ISocialPlatform
    {
        static LocalUser user = new LocalUser();
        protected static Dictionary<string, double> achievements = new Dictionary<string, double>();

        public ILocalUser localUser { get { return user; } }

        public void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            bool ok = user.authenticated;
            if (ok) Record(achievementID, progress);
            callback?.Invoke(ok);
        }

        protected static void Record(string achievementID, double progress)
        {
            achievements[achievementID] = progress;
            Debug.Log("Achievement " + achievementID + ": " + progress.ToString("0.##", CultureInfo.InvariantCulture) + "%");
        }

        public void ShowAchievementsUI()
        {
            Debug.Log("Achievements (" + achievements.Count + "):");
            foreach (var pair in achievements)
                Debug.Log("  " + pair.Key + ": " + pair.Value.ToString("0.##", CultureInfo.InvariantCulture) + "%");
        }
    }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ISocialPlatform Active { get; set; } = new Local();
        public static ILocalUser localUser { get { return Active.localUser; } }
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
        public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
    }
}

namespace UnityEngine.Analytics
{
    public static class AnalyticsEvent
    {
        /// <summary>
        /// The stub only logs the event name. Unity's AnalyticsEvent.Custom sends the event to the
        /// Analytics service and returns an AnalyticsResult.
        /// </summary>
        public static void Custom(string eventName) { Debug.Log("Analytics: " + eventName); }
    }
}

// Stand-in for Google Play Games (GooglePlayGames, GooglePlayGames.BasicApi): the platform is the local social
// platform of UnityEngine.SocialPlatforms; Activate makes it the active one, incremental achievements add their steps.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
    public class PlayGamesPlatform : Local
    {
        public static bool DebugLogEnabled;
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();

        public static PlayGamesPlatform Activate()
        {
            Social.Active = Instance;
            return Instance;
        }

        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            bool ok = localUser.authenticated;
            if (ok) Record(achievementID, (achievements.TryGetValue(achievementID, out double done) ? done : 0) + steps);
            callback?.Invoke(ok);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum SignInStatus { Success, Canceled, InternalError }
}

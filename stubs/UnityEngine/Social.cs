// Stands in for the Unity engine: Social (the platform's game services) and the GameCenter
// platform. The local player signs in at once; reports and screens are printed.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    /// <summary>
    /// Leaderboards and achievements of the signed-in local player.
    /// </summary>
    public static class Social
    {
        private static readonly LocalUser user = new LocalUser();

        public static ILocalUser localUser
        {
            get { return user; }
        }

        internal static void Reset()
        {
            user.authenticated = false;
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("Social: report score " + score + " to " + board);
            callback?.Invoke(true);
        }

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine("Social: report progress " + progress + " of " + achievementID);
            callback?.Invoke(true);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Social: show leaderboards");
        }

        public static void ShowAchievementsUI()
        {
            Console.WriteLine("Social: show achievements");
        }

        private class LocalUser : ILocalUser
        {
            public bool authenticated { get; set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                Console.WriteLine("Social: signed in as the local player");
                callback?.Invoke(true);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }

        void Authenticate(Action<bool> callback);
    }
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
    /// <summary>
    /// The iOS game services, imported by the game but not called.
    /// </summary>
    public class GameCenterPlatform
    {
    }
}

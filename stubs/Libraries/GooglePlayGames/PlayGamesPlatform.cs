// Stands in for Google Play Games' PlayGamesPlatform: sign-in always succeeds and prints what
// happened.
using System;
using GooglePlayGames.BasicApi;
using UnityEngine;

namespace GooglePlayGames
{
    /// <summary>
    /// Signs the player in at once, as a signed-in player.
    /// </summary>
    public class PlayGamesPlatform
    {
        public static bool DebugLogEnabled;

        private static PlayGamesPlatform instance;

        public static PlayGamesPlatform Instance
        {
            get
            {
                if (instance == null)
                    instance = new PlayGamesPlatform();
                return instance;
            }
        }

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            Debug.Log("PlayGamesPlatform: initialized");
        }

        public static PlayGamesPlatform Activate()
        {
            Debug.Log("PlayGamesPlatform: activated");
            return Instance;
        }

        public void Authenticate(Action<bool> callback, bool silent)
        {
            Debug.Log("PlayGamesPlatform: signed in" + (silent ? " silently" : ""));
            callback(true);
        }
    }
}

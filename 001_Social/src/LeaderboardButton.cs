/*
 * Opens the platform leaderboard from a button and signs the local user in first when needed. If
 * sign-in fails, nothing is shown.
 */
using GooglePlayGames;
using CydeVik.Logging;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;
using UnityEngine.UI;

public class LeaderboardButton : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }

    public void OpenLeaderboard()
    {
        if (!Social.localUser.authenticated)
        {
            // The callback shows the leaderboard, so it opens right after a successful sign-in.
            Social.localUser.Authenticate(ProcessAuthentication);
        }
        else
        {
            Social.ShowLeaderboardUI();
        }
    }

    public void ProcessAuthentication(bool success)
    {

        if (success)
        {
            Social.ShowLeaderboardUI();
        }
    }
}

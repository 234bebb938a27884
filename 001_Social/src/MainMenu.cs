/*
 * Drives the main menu. On start it sets a 60 fps target and, on non-controller platforms, syncs
 * each choppa's EMP vulnerability with the constant table. It also starts the music, activates
 * Play Games once per process and signs in, then shows an interstitial followed by the cross-promo
 * dialog and the consent or joystick dialog. The static request flags remember which social screen
 * the user asked for, so ProcessAuthentication can open it after a sign-in succeeds. Escape closes
 * the topmost dialog or opens the exit dialog.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CydeVik.Promotion;
using UnityEngine.Analytics;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System.Collections;
using System.Collections.Generic;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Set by Board and cleared only when the leaderboard is shown, so a request made before a
    /// failed sign-in stays pending.
    /// </summary>
    public static bool askedToOpenBoard = false;
    public static bool askedToOpenAchievementUI = false;

    public Texture2D customMouseCursorTexture;

    /// <summary>
    /// Static, so Play Games activation runs once per process even when the menu scene loads again.
    /// </summary>
    public static bool activatedPlayServices = false;

    [Header("Dialogs")]
    public GameObject exitDialog;
    public GameObject crosspromoDialog;
    public GameObject virtualJoystickDialog;
    public GameObject gdprDialog;

    private PromotionManager promotionManager;

    /// <summary>
    /// Waits one frame, then clears the selection and selects the button again, so it is selected
    /// afresh even if it already was.
    /// </summary>
    IEnumerator SelectButtonLater(GameObject button)
    {
        yield return null;
        EventSystem.current.SetSelectedGameObject(null);
        EventSystem.current.SetSelectedGameObject(button);
    }

    public void HighLightButton(GameObject button)
    {
        StartCoroutine(SelectButtonLater(button));
    }

    void Awake()
    {
        // Expects a PromotionManager in the scene; loading starts only if it has not finished yet.
        promotionManager = FindObjectOfType<PromotionManager>();
        promotionManager.Init(CydeVik.CrossPromo.CrossPromo.GetUrl());
        if (!promotionManager.IsFinished())
        {
            promotionManager.StartLoading();
        }
    }

    // Use this for initialization
    void Start()
    {
        if (Application.targetFrameRate != 60)
        {
            Application.targetFrameRate = 60;
        }

        LanguageInitializer.Init();

        if (!PlatformUtil.IsControllerPlatform())
        {
            bool updated = false;
            // The save is written only when at least one choppa's stored flag differed from its
            // table entry. Ids missing from the table are left unchanged.
            foreach (Choppa choppa in GlobalPlayerState.Instance.Choppas)
            {
                bool newVulnerability = false;
                bool found = Constants.empVulnerability.TryGetValue(choppa.Id, out newVulnerability);
                if (found && choppa.EMPVulnerable != newVulnerability)
                {
                    choppa.EMPVulnerable = newVulnerability;
                    updated = true;
                }
            }

            if (updated)
            {
                GlobalPlayerState.Save();
            }
        }

        MusicPlayer.Instance.StartMenuMusic();

        if (!activatedPlayServices)
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
            activatedPlayServices = true;
        }

        // The interactive first sign-in happens only once, because the flag is saved as false
        // right after it starts.
        if (GlobalPlayerState.Instance.isFirstTimeGameServicesAuthentication)
        {
            Social.localUser.Authenticate((success) =>
            {
                ProcessAuthentication(success);
            });
            GlobalPlayerState.Instance.isFirstTimeGameServicesAuthentication = false;
            GlobalPlayerState.Save();
        }

        // Every start also tries a silent sign-in (second argument true), and its result goes
        // through the same handler.
        PlayGamesPlatform.Instance.Authenticate((success) =>
        {
            ProcessAuthentication(success);
        }, true);

        Dictionary<string, object> eventData = new Dictionary<string, object>();
        Analytics.CustomEvent("menu", eventData);

        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            AppiraterUtil.InitAppirater();
        }

        // The cross-promo dialog opens from the ad manager's callback, after its interstitial
        // handling.
        FindObjectOfType<AdManager>().ShowInterstitialIfNeeded(() =>
        {
            crosspromoDialog.GetComponent<CrossPromoDialog>().OpenCrossPromoDialog();
        });

        GlobalPlayerState globalPlayerState = GlobalPlayerState.Instance;

        // Consent comes first. The joystick dialog is considered only once consent is given, and
        // only for players past the tutorial who have not seen it yet.
        if (!globalPlayerState.isGDPRConsentGiven)
        {
            gdprDialog.SetActive(true);
        }
        else
        {
            if (globalPlayerState.HasPassedTutorial && !globalPlayerState.isVirtualJoystickDialogShown)
            {
                virtualJoystickDialog.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The consent dialog's button: the consent is saved, so the dialog does not open again.
    /// </summary>
    public void AcceptGDPRConsent()
    {
        GlobalPlayerState.Instance.isGDPRConsentGiven = true;
        GlobalPlayerState.Save();
        gdprDialog.SetActive(false);
    }

    /// <summary>
    /// The joystick dialog's button: it is shown only once.
    /// </summary>
    public void CloseVirtualJoystickDialog()
    {
        GlobalPlayerState.Instance.isVirtualJoystickDialogShown = true;
        GlobalPlayerState.Save();
        virtualJoystickDialog.SetActive(false);
    }

    /// <summary>
    /// If both screens were requested, the leaderboard wins. A failed sign-in does nothing and
    /// leaves the request flags set.
    /// </summary>
    public static void ProcessAuthentication(bool success)
    {
        if (success && askedToOpenBoard)
        {
            Board();
        }
        else if (success && askedToOpenAchievementUI)
        {
            AchievementUI();
        }
    }

    public void SelectChoppa()
    {
        // Players who have not passed the tutorial go through the loading screen, which sends them
        // on to the tutorial scene. Music is stopped first.
        if (GlobalPlayerState.Instance.HasPassedTutorial)
        {
            SceneManager.LoadScene("selectchoppa");
        }
        else
        {
            MusicPlayer.Instance.StopMusic();
            SceneManager.LoadScene("loadingscreen");
        }
    }


    public void ShowLeaderboardUI()
    {
        Board();
    }

    public void ShowAchievementUI()
    {
        AchievementUI();
    }

    public void ShowConfigureScene()
    {
        SceneManager.LoadScene("configuremenu");
    }

    /// <summary>
    /// If the user is not signed in, this starts sign-in and leaves the flag set. On success
    /// ProcessAuthentication calls Board again, which then finds the user signed in and shows the
    /// leaderboard.
    /// </summary>
    public static void Board()
    {
        askedToOpenBoard = true;
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((success) =>
            {
                ProcessAuthentication(success);
            });
        }
        else
        {
            Social.ShowLeaderboardUI();
            askedToOpenBoard = false;
        }
    }

    /// <summary>
    /// Works like Board, but for the achievements screen and its own flag.
    /// </summary>
    public static void AchievementUI()
    {
        askedToOpenAchievementUI = true;
        if (!Social.localUser.authenticated)
        {
            Social.localUser.Authenticate((success) =>
            {
                ProcessAuthentication(success);
            });
        }
        else
        {
            Social.ShowAchievementsUI();
            askedToOpenAchievementUI = false;
        }
    }

    public void ShowTwitter()
    {
        Application.OpenURL(Constants.CHOPPA_TWITTER);
    }

    public void ShowFacebook()
    {
        Application.OpenURL(Constants.CHOPPA_FACEBOOK);
    }

    public void ShowWeb()
    {
        Application.OpenURL(Constants.CHOPPA_WEB);
    }

    public void CloseCrossPromoDialog()
    {
        crosspromoDialog.GetComponent<CrossPromoDialog>().CloseCrossPromoDialog();
    }

    public void OpenExitDialog()
    {
        exitDialog.SetActive(true);
    }

    public void CloseExitDialog()
    {
        exitDialog.SetActive(false);
    }

    public void Quit()
    {
        Application.Quit();
    }

    // Update is called once per frame
    void Update()
    {
        // Escape closes the exit dialog first, then the cross-promo dialog. It opens the exit
        // dialog only when neither is showing.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (exitDialog.activeSelf)
            {
                CloseExitDialog();
            }
            else if (crosspromoDialog.activeSelf)
            {
                CloseCrossPromoDialog();
            }
            else
            {
                OpenExitDialog();
            }
        }

    }
}

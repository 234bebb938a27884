/*
 * Switches the game canvas between its panels. Awake finds each panel as a child of the object
 * tagged MenuCanvas and shows the HUD. Each Show method records the state and sets the visibility
 * of the panels, while ShowTutorialInternal picks the tutorial panel for the platform. The Show
 * methods use the panels without null checks, so the panels must exist under these names. If the
 * canvas is missing, Awake returns before assigning any of them.
 */
using CydeVik.Logging;
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour {

    /// <summary>
    /// Written by each Show method; nothing in this class reads it back.
    /// </summary>
    [SerializeField]
    private MenuState state;

    public enum MenuState
    {        
        HUD,
        CONTINUE_MENU,
        FINISHED_MENU,
        PAUSE_MENU,
        TUTORIAL,
        COMPLETE_MENU
    }

    public Transform Hud { get; private set; }
    public Transform ContinueMenu { get; private set; }
    public Transform FinishedMenu { get; private set; }
    public Transform PauseMenu { get; private set; }
    public Transform Tutorial { get; private set; }
    public Transform TVOSTutorial { get; private set; }
    public Transform CompleteMenu { get; private set; }

    private LevelConfig levelConfig;

    public void Awake() {

        GameObject canvasGameObject = GameObject.FindGameObjectWithTag("MenuCanvas");
        // Looked up before the canvas check, so it is set even when the canvas is missing.
        levelConfig = FindObjectOfType<LevelConfig>();

        if (canvasGameObject == null) {
            Log.Debug("Unable to find menu canvas");
            return;
        }

        Hud = canvasGameObject.transform.Find("Hud");
        ContinueMenu = canvasGameObject.transform.Find("ContinueMenu");
        FinishedMenu = canvasGameObject.transform.Find("FinishedMenu");
        PauseMenu = canvasGameObject.transform.Find("PauseMenu");
        Tutorial = canvasGameObject.transform.Find("Tutorial");
        TVOSTutorial = canvasGameObject.transform.Find("TVOSTutorial");
        CompleteMenu = canvasGameObject.transform.Find("CompleteMenu");
        ShowHud();
    }

    /// <summary>
    /// The default state, also applied at the end of Awake.
    /// </summary>
    public void ShowHud() {
        state = MenuState.HUD;
        Hud.gameObject.SetActive(true);
        ContinueMenu.gameObject.SetActive(false);
        FinishedMenu.gameObject.SetActive(false);
        PauseMenu.gameObject.SetActive(false);
        ShowTutorialInternal(false);
        CompleteMenu.gameObject.SetActive(false);
    }

    public void ShowContinueMenu() {
        state = MenuState.CONTINUE_MENU;
        Hud.gameObject.SetActive(false);
        ContinueMenu.gameObject.SetActive(true);
        FinishedMenu.gameObject.SetActive(false);
        PauseMenu.gameObject.SetActive(false);
        ShowTutorialInternal(false);
        CompleteMenu.gameObject.SetActive(false);

        // The coin-continue button is enabled only when the level config says a coin continue is
        // possible. This is checked again each time the menu opens.
        ContinueMenu.Find("HorizontalButtons/CoinContinue").GetComponent<Button>().interactable = levelConfig.ContinuePossibleWithCoins();
    }

    /// <summary>
    /// isHighScore toggles the NewHighScore badge. The static LevelConfig.isHighScore is then set
    /// back to false, whatever was passed in.
    /// </summary>
    public void ShowFinishedMenu(bool isHighScore) {
        state = MenuState.FINISHED_MENU;
        Hud.gameObject.SetActive(false);
        ContinueMenu.gameObject.SetActive(false);
        FinishedMenu.gameObject.SetActive(true);
        
        if (isHighScore)
        {
            FinishedMenu.Find("Dialog/NewHighScore").gameObject.SetActive(true);
        }
        else
        {
            FinishedMenu.Find("Dialog/NewHighScore").gameObject.SetActive(false);
        }
        LevelConfig.isHighScore = false;        
        PauseMenu.gameObject.SetActive(false);
        ShowTutorialInternal(false);
        CompleteMenu.gameObject.SetActive(false);
    }

    public void ShowPauseMenu() {
        state = MenuState.PAUSE_MENU;
        Hud.gameObject.SetActive(false);
        ContinueMenu.gameObject.SetActive(false);
        FinishedMenu.gameObject.SetActive(false);
        PauseMenu.gameObject.SetActive(true);
        ShowTutorialInternal(false);
        CompleteMenu.gameObject.SetActive(false);
    }

    public void ShowTutorial() {
        // Freezes game time while the tutorial is shown.
        Time.timeScale = 0;
        state = MenuState.TUTORIAL;
        Hud.gameObject.SetActive(false);
        ContinueMenu.gameObject.SetActive(false);
        FinishedMenu.gameObject.SetActive(false);
        PauseMenu.gameObject.SetActive(false);
        ShowTutorialInternal(true);
        CompleteMenu.gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike the other menus, this one keeps the HUD visible under the complete menu.
    /// </summary>
    public void ShowCompleteMenu()
    {
        state = MenuState.COMPLETE_MENU;
        Hud.gameObject.SetActive(true);
        ContinueMenu.gameObject.SetActive(false);
        FinishedMenu.gameObject.SetActive(false);
        PauseMenu.gameObject.SetActive(false);        
        ShowTutorialInternal(false);
        CompleteMenu.gameObject.SetActive(true);
    }

    /// <summary>
    /// When showing, the tvOS panel is used on tvOS and the regular panel elsewhere. When hiding,
    /// both panels are hidden on any platform.
    /// </summary>
    private void ShowTutorialInternal(bool show)
    {
       if (show)
        {
            if (Application.platform == RuntimePlatform.tvOS)
            {
                TVOSTutorial.gameObject.SetActive(true);
                Tutorial.gameObject.SetActive(false);
            }
            else
            {
                TVOSTutorial.gameObject.SetActive(false);
                Tutorial.gameObject.SetActive(true);
            }
        }
        else
        {
            if (Application.platform == RuntimePlatform.tvOS)
            {
                TVOSTutorial.gameObject.SetActive(false);
                Tutorial.gameObject.SetActive(false);
            }
            else
            {
                TVOSTutorial.gameObject.SetActive(false);
                Tutorial.gameObject.SetActive(false);
            }
        }
    }
}

/*
 * Builds one level scene in a fixed order: the camera and Scenes.Common objects, then the ground
 * (a desert land strip or the sea), the death zone, clouds and service objects, then the level
 * config of type T, and last the menu canvas with its screens as children. The config is created
 * before the canvas so the finished screen can bind its score labels to it. Its fields are filled
 * only at the end, once the help label and the after-tutorial hint exist. Tutorial hints and
 * triggers are added only when the tutorial flag is set.
 */
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The level scenes (oil rig, desert, survival and the tutorial): the level's config, camera,
    /// sea and death zone, mission and share services, and the menu canvas with the HUD and the
    /// continue, finished, pause, tutorial and complete screens. The layout itself is generated
    /// from the modules in Resources.
    /// </summary>
    public static class LevelScenes
    {
        /// <summary>
        /// T is the LevelConfig subclass added to the Level object. Any level other than DESERT
        /// gets the sea instead of the land strip.
        /// </summary>
        public static void Build<T>(LevelConfig.Level level, bool tutorial = false) where T : LevelConfig
        {
            // Survival is scored by time rather than stage. This flag switches on the stopwatch
            // and changes the finished screen's bindings below.
            bool survival = level == LevelConfig.Level.SURVIVAL;
            Camera(0, 2).Add<FollowPlayer>();
            Scenes.Common();
            if (level == LevelConfig.Level.DESERT)
            {
                GameObject land = Obj("DesertLand").With<DesertLand>();
                // Six points 40 units apart run from x = -100 to x = 100: Point2 at x = -20 is
                // raised by 0.4, and Point4 at x = 60 is lowered by 0.4.
                float[] heights = { 0, 0, 0.4f, 0, -0.4f, 0 };
                for (int i = 0; i < heights.Length; i++)
                    Obj("Point" + i, land, -100 + i * 40, heights[i]);
            }
            else
            {
                // The null parent is cast to Transform to pick one Obj overload, so the sea sits
                // at the scene root at y = -2 and spans a 2000-wide box.
                Obj("Sea", (Transform)null, 0, -2, Constants.TAG_SEA).With<Sea>(s => s.seaSplash = Prefabs.SeaSplash).Box(2000, 2, true);
            }
            // The death zone is built for every level, desert included, 4 units under the sea
            // line.
            Obj("DeathZone", (Transform)null, 0, -6).With<DieZone>().Box(2000, 2, true);
            Obj("Clouds", (Transform)null, 0, 8).With<ScrollingBackground>().Art("clouds");
            Obj("MissionManager").Add<MissionManager>(m => m.coinPrefab = Prefabs.CoinShower);
            // The screenshot texture is 64 x 36 with a 24-bit depth buffer.
            Obj("ShareUtil").Add<ShareUtil>(s => s.screenshotRenderTexture = new RenderTexture(64, 36, 24));
            Obj("EveryplayManager").Add<EveryplayManager>();
            // The config is created here so the Bind calls on the finished screen can take it as
            // their target. Its fields are assigned only after the whole canvas is built.
            T config = Obj("Level").With<AudioSource>().Add<T>();

            GameObject canvas = Canvas("MenuCanvas", "MenuCanvas");
            GameObject hud = Obj("Hud", canvas).With<HudMenu>();
            Button(hud, "PauseButton", "PAUSE");
            // The help label is kept so it can be handed to config.helpText at the end.
            Text help = Label(hud, "HelpText", string.Empty);
            Label(hud, "Coins", string.Empty).gameObject.Add<CoinTextUpdater>();
            Scenes.Rank(hud);
            if (survival)
                Label(hud, "Stopwatch", string.Empty).gameObject.Add<StopwatchTimer>();
            Obj("Joystick", hud).With<Image>().Add<VirtualJoystick>();
            Obj("MissionProgress", hud).With<AudioSource>().Add<MissionProgress>(m =>
            {
                m.missionCompletePanel = Prefabs.MissionComplete; m.newMissionPanel = Prefabs.NewMission; m.missionStatusPanel = Prefabs.MissionStatus;
                m.complete = Clip("complete"); m.status = Clip("status"); m.newMission = Clip("newMission");
            });

            // Menu returns the screen rather than its label, so these buttons go into a
            // HorizontalButtons child of ContinueMenu.
            GameObject buttons = Obj("HorizontalButtons", Menu(canvas, "ContinueMenu", "CONTINUE?"));
            Button(buttons, "CoinContinue", "CONTINUE FOR COINS");
            Button(buttons, "VideoContinue", "WATCH AN AD");
            Button(buttons, "NoThanks", "NO THANKS");

            // Everything on the finished screen hangs under this Dialog child of FinishedMenu.
            GameObject finished = Obj("Dialog", Obj("FinishedMenu", canvas));
            Label(Obj("NewHighScore", finished), "Text", "NEW HIGH SCORE!");
            Obj("Screenshot", Obj("RawImage", finished)).Add<RawImage>();
            // Both the template key and the property path depend on survival. A survival run shows
            // CurrentTime and BestTime, and other levels show CurrentStage and HighScore, each
            // read from config through a localized template.
            Prefabs.Bind(finished, "Score", survival ? "ui.finished.time" : "ui.finished.stage", survival ? "CurrentTime" : "CurrentStage", true, config);
            Prefabs.Bind(finished, "Best", survival ? "ui.finished.bestTime" : "ui.finished.highScore", survival ? "BestTime" : "HighScore", true, config);
            GameObject finishedButtons = Obj("Buttons", finished);
            Button(finishedButtons, "StartOverButton", "START OVER");
            Button(finishedButtons, "MenuButton", "MENU");
            Button(finishedButtons, "ChoppaButton", "CHOPPAS");
            Button(finishedButtons, "ShareButton", "SHARE");
            Button(finishedButtons, "ReplayButton", "REPLAY").Add<ReplayButton>();
            Button(finishedButtons, "LeaderboardButton", "LEADERBOARD").Add<LeaderboardButton>();
            GameObject board = Obj("Leaderboard", finished);
            GameObject loading = Label(board, "LoadingText", "LOADING...").gameObject;
            // The loading label is created first so LeaderboardContent can hold it, and its rows
            // come from the LeaderboardEntry prefab built in Prefabs.Panels.
            board.Add<LeaderboardContent>(l => { l.loadingText = loading; l.leaderboardEntryPrefab = Prefabs.LeaderboardEntry; l.currentPlayerTextColor = Color.yellow; });

            GameObject pause = Obj("PauseMenu", canvas);
            GameObject pauseDialog = Obj("Dialog", pause);
            Obj("Screenshot", Obj("RawImage", pauseDialog)).Add<RawImage>();
            GameObject pauseButtons = Obj("HorizontalButtons", pauseDialog);
            Button(pauseButtons, "PlayButton", "RESUME");
            Button(pauseButtons, "StartOverButton", "START OVER");
            Button(pauseButtons, "MenuButton", "MENU");
            Obj("Missions", pause).Add<MissionPanelParent>(m => m.missionPanelPrefab = Prefabs.MissionPanel);
            // Both tutorial screens are built for every level, whether or not tutorial is set.
            Menu(canvas, "Tutorial", "POINT WHERE TO FLY; HOOK PEOPLE WITH THE LADDER AND BRING THEM TO THE RAFT");
            Menu(canvas, "TVOSTutorial", "TILT TO FLY");
            Menu(canvas, "CompleteMenu", "STAGE COMPLETE!").Add<CompleteMenu>();
            Obj("MenuManager").Add<MenuManager>();

            // The after-tutorial hint starts inactive and is built on every level, because the
            // config always receives it as tutorialHelperAfterTutorial.
            GameObject afterTutorial = Label(hud, "AfterTutorial", "WELL DONE! NOW PICK YOUR CHOPPA").gameObject.Inactive();
            if (tutorial)
                TutorialObjects(hud);

            config.level = level;
            config.passLevelClips = Clips("fanfare", 3);
            config.helpText = help;
            config.levelBoundaryPrefab = Prefabs.Boundary;
            config.chopper = Prefabs.ChopperSpawn;
            config.raft = Prefabs.Raft;
            config.tutorialHelperAfterTutorial = afterTutorial;
            config.overrideObstacles = new GameObject[0];
            config.maxWideness = 1;
        }

        /// <summary>
        /// Makes a named screen under the canvas with a Text child and returns the screen, so
        /// callers can nest children or add components to it.
        /// </summary>
        private static GameObject Menu(GameObject canvas, string name, string text)
        {
            GameObject screen = Obj(name, canvas);
            Label(screen, "Text", text);
            return screen;
        }

        /// <summary>
        /// The guided steps: a hold-to-fly button, hints swapped by triggers along the way (the raft
        /// step ends the hook step, so flying back does not bring its hint back), and the talker.
        /// </summary>
        private static void TutorialObjects(GameObject hud)
        {
            Obj("TutorialScene").Add<TutorialScene>();
            // Only the fly hint starts active; the hook and raft hints wait for their triggers.
            GameObject fly = Label(hud, "HintFly", "HOLD THE BUTTON AND POINT WHERE TO FLY").gameObject;
            GameObject hook = Label(hud, "HintHook", "FLY LOW OVER A PERSON TO HOOK THEM ON THE LADDER").gameObject.Inactive();
            GameObject raft = Label(hud, "HintRaft", "NOW BRING THEM BACK TO THE RAFT").gameObject.Inactive();
            Button(hud, "HoldToFly", "HOLD TO FLY").Add<TutorialHelper>();
            // Talker is added to the Talker object, the label's parent, rather than to the Text
            // itself.
            Label(Obj("Talker", hud), "Text", string.Empty).transform.parent.gameObject.Add<Talker>();
            // HookStep at x = -5 shows the hook hint and hides the fly hint. It is kept in a
            // variable because RaftStep lists it.
            GameObject hookStep = Obj("HookStep", (Transform)null, -5, 4).With<TutorialTrigger>(t => { t.enabledObjects = new[] { hook }; t.disabledObjects = new[] { fly }; });
            hookStep.Box(1, 12, true);
            // CentreStep at x = 0 changes no hints and only sets snapToPosition.
            Obj("CentreStep", (Transform)null, 0, 4).With<TutorialTrigger>(t => { t.enabledObjects = new GameObject[0]; t.disabledObjects = new GameObject[0]; t.snapToPosition = true; }).Box(0.5f, 0.5f, true);
            // RaftStep at x = 12 shows the raft hint. It depends on the hook and hookStep
            // references created above.
            Obj("RaftStep", (Transform)null, 12, 4).With<TutorialTrigger>(t => { t.enabledObjects = new[] { raft }; t.disabledObjects = new[] { hook, hookStep }; }).Box(1, 12, true);
        }
    }
}

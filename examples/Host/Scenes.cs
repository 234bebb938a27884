/*
 * Pairs each scene name the game loads with a builder, and each builder makes that scene's objects
 * through the Build helpers, filling the scripts' fields by hand. Program loads Splash first, and
 * its scene command passes a name straight to EngineHost.LoadScene, so the strings registered here
 * are the only names that work. Prefabs.Register runs before any scene is registered because
 * builders read prefab fields such as Prefabs.RankUp. Common and Rank are public because
 * SelectScene.Build reuses them. Every level scene goes through LevelScenes.Build with a config
 * type and a level.
 */
using CydeVik.Promotion;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The scenes of the game, one builder per scene name the scripts load, in build order: the
    /// splash screen first. Each builds only what its scripts look up.
    /// </summary>
    public static class Scenes
    {
        /// <summary>
        /// Splash is also the scene Program loads at start. Tutorial is also handed to
        /// LoadingScreen as its tutorialScene, so both must match a registration below.
        /// </summary>
        public const string Splash = "splash";
        public const string Tutorial = "tutorial";

        /// <summary>
        /// Registers every scene and every Resources asset.
        /// </summary>
        public static void RegisterAll()
        {
            // Builders such as Rank and SelectScene read Prefabs fields, so the assets are
            // registered ahead of the scenes.
            Prefabs.Register();
            EngineHost.RegisterScene(Splash, BuildSplash);
            EngineHost.RegisterScene("menutest", BuildMenu);
            EngineHost.RegisterScene("configuremenu", BuildSettings);
            EngineHost.RegisterScene("selectchoppa", SelectScene.Build);
            EngineHost.RegisterScene("loadingscreen", BuildLoading);
            // The scene named testscene builds the oil rig level, not a separate test level.
            EngineHost.RegisterScene("testscene", () => LevelScenes.Build<OilRigLevelConfig>(LevelConfig.Level.OIL_RIG));
            EngineHost.RegisterScene("desert", () => LevelScenes.Build<DesertLevelConfig>(LevelConfig.Level.DESERT));
            EngineHost.RegisterScene("survival", () => LevelScenes.Build<SurvivalLevelConfig>(LevelConfig.Level.SURVIVAL));
            // The tutorial uses the same config type and level as testscene; the only difference
            // is the extra true passed to LevelScenes.Build.
            EngineHost.RegisterScene(Tutorial, () => LevelScenes.Build<OilRigLevelConfig>(LevelConfig.Level.OIL_RIG, true));
        }

        /// <summary>
        /// The ad and store services, the persistent music player (a second copy removes itself)
        /// and the transition other scenes are entered through.
        /// </summary>
        public static void Common()
        {
            GameObject services = Obj("Services").With<AdManager>().With<IAPUtil>();
            GameObject music = Obj("MusicPlayer");
            // One clip serves as both the AudioSource's starting clip and MusicPlayer.menuMusic.
            AudioClip menuMusic = Clip("menu");
            music.Add<AudioSource>(a => a.clip = menuMusic);
            music.Add<MusicPlayer>(m =>
            {
                m.menuMusic = menuMusic; m.menuMusicChristmas = Clip("menuChristmas"); m.gameMusic = Clip("game");
                m.desertGameMusic = Clip("desert"); m.survivalMusic = Clip("survival");
            });
            Obj("Christmas", music).Add<DisableByDateRange>(d => d.type = DisableByDateRange.Type.CHRISTMAS);
            // The settings scene does not call Common, so its back button repeats this same Fading
            // (speed 2) and SceneTransition pair.
            Obj("SceneTransition").With<Fading>(f => { f.fadeOutTexture = new Texture2D(4, 4); f.fadeSpeed = 2; }).Add<SceneTransition>();
        }

        private static void BuildSplash()
        {
            Camera();
            // The splash fades at speed 1, half the speed 2 used by the scene transitions.
            Obj("Splash").With<Fading>(f => { f.fadeOutTexture = new Texture2D(4, 4); f.fadeSpeed = 1; }).Add<SplashScreen>(s => s.splashDuration = 1);
            // The FPS display's list names only the two editor platforms. Setting GAME_PLATFORM
            // makes Program set Application.platform, which lets a run choose either case.
            Obj("FPS").With<EnableByPlatform>(e => e.platforms = new[] { RuntimePlatform.WindowsEditor, RuntimePlatform.OSXEditor }).Add<FPSDisplay>();
            Label(Canvas(), "Logo", "SPLASH");
        }

        /// <summary>
        /// The rank text and its progress bar, shown in the menu, choppa select and the level's HUD.
        /// </summary>
        public static void Rank(GameObject parent)
        {
            // Label returns the Text; RankText goes on that text's object, and the text starts
            // empty.
            GameObject rank = Label(parent, "Rank", string.Empty).gameObject.With<RankText>(r => r.rankUpParticle = Prefabs.RankUp);
            Image current = Obj("CurrentProgress", rank).Add<Image>();
            RawImage next = Obj("NewProgress", rank).Add<RawImage>();
            // RankProgress is added only after both bars exist, because its lambda stores both
            // references.
            rank.Add<RankProgress>(r => { r.currentProgress = current; r.newProgress = next; });
        }

        private static GameObject Dialog(GameObject canvas, string name, string text)
        {
            // Dialogs start inactive. Program's Find returns only active objects and Show skips
            // inactive ones, so a dialog's buttons can't be clicked or listed until something
            // activates it.
            GameObject dialog = Obj(name, canvas).Inactive();
            Label(dialog, "Text", text);
            return dialog;
        }

        private static void BuildMenu()
        {
            Camera();
            Common();
            // If the promotion feed gives nothing, this fallback applies: intervals of 3 and 2 and
            // no promotions.
            Obj("PromotionManager").Add<PromotionManager>(p => p.failsafePromotionData = new PromotionData
            {
                interstitialSettings = new InterstitialSettings { adInterval = 3, proprietaryAdInterval = 2 },
                campaignSettings = new CampaignSettings(),
                promotions = new System.Collections.Generic.List<Promotion>()
            });
            GameObject canvas = Canvas();
            canvas.Add<UIScaler>(u => { u.uiElements = new[] { Label(canvas, "Title", "MAIN MENU").gameObject }; u.scaleAmount = 1; });
            Obj("Background", canvas).With<Image>().Add<ScrollTexture>(s => s.x = 0);
            Obj("Choppa", canvas, 0, 100).With<Image>().Add<TweenUpAndDown>(t => { t.amount = 10; t.duration = 1; });
            GameObject play = Button(canvas, "PlayButton", "PLAY");
            GameObject board = Button(canvas, "LeaderboardButton", "LEADERBOARD").With<LeaderboardButton>();
            GameObject achievements = Button(canvas, "AchievementsButton", "ACHIEVEMENTS");
            GameObject settings = Button(canvas, "SettingsButton", "SETTINGS");
            Button(canvas, "FeedbackButton", "FEEDBACK").Add<FeedbackButton>();
            // This makes TwitterButton, FacebookButton and WebButton, with upper-case captions and
            // no extra script.
            foreach (string link in new[] { "Twitter", "Facebook", "Web" })
                Button(canvas, link + "Button", link.ToUpper());
            GameObject exit = Button(canvas, "ExitButton", "EXIT")
                .With<DisableByPlatform>(d => d.disableForPlatforms = new[] { RuntimePlatform.IPhonePlayer, RuntimePlatform.tvOS });
            // Only these five buttons go to the navigation disabler. The feedback and link buttons
            // are left out.
            canvas.Add<NavigationDisablerByPlatform>(n => n.buttons = Buttons(play, board, achievements, settings, exit));

            Rank(canvas);
            // The debug group uses the same two editor platforms as the FPS display on the splash
            // screen.
            GameObject debug = Obj("Debug", canvas).With<EnableByPlatform>(e => e.platforms = new[] { RuntimePlatform.WindowsEditor, RuntimePlatform.OSXEditor });
            Label(debug, "RankDebug", string.Empty).gameObject.Add<RankDebugText>();

            GameObject exitDialog = Dialog(canvas, "ExitDialog", "QUIT THE GAME?");
            Button(exitDialog, "YesButton", "YES");
            Button(exitDialog, "NoButton", "NO");
            GameObject promo = Dialog(canvas, "CrossPromoDialog", string.Empty);
            // The cross-promo button text is a Caption label nested under OpenButton, and
            // OpenButton's own caption is left empty.
            promo.Add<CrossPromoDialog>(c =>
            {
                c.nameText = Label(promo, "Name", string.Empty); c.descriptionText = Label(promo, "Description", string.Empty);
                c.buttonText = Label(Button(promo, "OpenButton", string.Empty), "Caption", string.Empty);
            });
            Button(promo, "CloseButton", "CLOSE");
            GameObject joystick = Dialog(canvas, "VirtualJoystickDialog", "TRY THE ON-SCREEN STICK IN THE SETTINGS");
            Button(joystick, "OkButton", "OK");
            GameObject gdpr = Dialog(canvas, "GdprDialog", "WE USE ADS AND ANALYTICS. OK?");
            Button(gdpr, "OkButton", "OK");
            // MainMenu is added after every dialog, because its lambda reads the variables holding
            // them.
            Obj("MainMenu").Add<MainMenu>(m =>
            {
                m.customMouseCursorTexture = new Texture2D(4, 4); m.exitDialog = exitDialog; m.crosspromoDialog = promo;
                m.virtualJoystickDialog = joystick; m.gdprDialog = gdpr;
            });
        }

        private static void BuildSettings()
        {
            Camera();
            GameObject canvas = Canvas();
            // This loop makes SoundToggle and MusicToggle, which save under SoundVolume and
            // MusicVolume. onText holds the OFF caption, so a toggle that is on reads, for
            // example, SOUND: OFF.
            foreach (string sound in new[] { "Sound", "Music" })
            {
                Text label;
                // Toggle returns the toggle's object and passes its label back through out, so the
                // PersistentToggle can point at it.
                Toggle(canvas, sound + "Toggle", out label).Add<PersistentToggle>(p =>
                {
                    p.text = label; p.key = sound + "Volume"; p.onText = sound.ToUpper() + ": OFF"; p.offText = sound.ToUpper() + ": ON";
                });
            }
            Text stick;
            Toggle(canvas, "StickToggle", out stick).Add<PersistentToggle>(p =>
            {
                // Unlike the sound toggles, the stick toggle sets explicit values: 1 when on and 0
                // when off, stored under VirtualJoystick.PrefsKey.
                p.text = stick; p.key = VirtualJoystick.PrefsKey; p.onValue = 1; p.offValue = 0; p.onText = "STICK: ON"; p.offText = "STICK: OFF";
            });
            // The label keeps the literal {VERSION} placeholder, for VersionReplacer to act on.
            Label(canvas, "Version", "VERSION {VERSION}").gameObject.Add<VersionReplacer>();
            Button(canvas, "BackButton", "BACK").With<Fading>(f => { f.fadeOutTexture = new Texture2D(4, 4); f.fadeSpeed = 2; }).Add<SceneTransition>();
        }

        private static void BuildLoading()
        {
            Camera();
            Label(Canvas(), "Loading", "LOADING...");
            // The loading screen's tutorialScene names the Tutorial registration above.
            Obj("LoadingScreen").Add<LoadingScreen>(l => l.tutorialScene = Tutorial);
        }
    }
}

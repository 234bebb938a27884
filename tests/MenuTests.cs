/*
 * Drives the menu scenes through the engine host and checks what a player would see and what gets
 * stored. Each test loads a scene by name and advances frames so start-up code and timed steps
 * run. It then locates components by hierarchy path with At and Find and asserts on UI text,
 * player state, PlayerPrefs or captured output. Static flags shared across tests are cleared in
 * the constructor, and player state is reached through its singleton on every use. FramesUntil
 * turns timed behaviour such as fades and delayed scene loads into frame counts that the tests
 * bound with ranges.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using AdNetwork;
using AppStore;
using CydeVik.Promotion;
using SmartLocalization;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The menu side of the game, each part started from its scene as the host builds it: splash,
    /// main menu, settings, choppa select (browse, buy, upgrade, coins, levels, fly), loading
    /// screen, rank, achievements and the scenery.
    /// </summary>
    public class MenuTests : GameTest
    {
        /// <summary>
        /// xUnit builds a fresh instance per test, so this constructor clears static state before
        /// each one; without it, flags set by an earlier test would carry into the next.
        /// </summary>
        public MenuTests()
        {
            // AdManager keeps its counters in private statics for the whole run and has no reset.
            typeof(AdManager).GetField("countersStarted", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            // The chained assignment sets all three main-menu flags to false in one statement, so
            // sign-in and board requests from a previous test are forgotten.
            MainMenu.activatedPlayServices = MainMenu.askedToOpenBoard = MainMenu.askedToOpenAchievementUI = false;
        }

        /// <summary>
        /// Read on every use, so a test sees whatever instance the singleton holds at that moment,
        /// including after a scene load.
        /// </summary>
        private static GlobalPlayerState State => GlobalPlayerState.Instance;

        /// <summary>
        /// The active object at a path: a root found by name, then its descendants.
        /// </summary>
        private static GameObject At(string path)
        {
            // A count of 2 keeps everything after the first slash together, so
            // "Canvas/UIParent/Coins" gives the root "Canvas" and the relative path
            // "UIParent/Coins" for Transform.Find.
            string[] names = path.Split('/', 2);
            GameObject root = GameObject.Find(names[0]);
            // With no slash the root itself is the result; a missing root gives null before
            // Transform.Find is tried.
            Transform found = root == null || names.Length == 1 ? root?.transform : root.transform.Find(names[1]);
            // The activeInHierarchy check makes a hidden descendant count as absent, which is how
            // Shown tells open dialogs from closed ones.
            return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
        }

        private static T Find<T>(string path) where T : Component
        {
            GameObject go = At(path);
            // Failing here puts the path in the message instead of a null reference later; the
            // returned component can still be null if the object lacks it.
            Assert.True(go != null, "no active object " + path);
            return go.GetComponent<T>();
        }

        private static bool Shown(string path) => At(path) != null;

        /// <summary>
        /// The condition is checked before each frame, so one that already holds returns 0; the
        /// loop stops at max and the assert then reports the timeout.
        /// </summary>
        private static int FramesUntil(Func<bool> done, int max)
        {
            int frames = 0;
            while (!done() && frames < max)
            {
                EngineHost.Frame();
                frames++;
            }
            Assert.True(done(), "not done after " + max + " frames");
            return frames;
        }


        /// <summary>
        /// Two frames let the scene's start-up and first update run, so the displayed choppa and
        /// its labels are in place before the selector is read.
        /// </summary>
        private static SelectChoppa LoadSelect()
        {
            EngineHost.LoadScene("selectchoppa");
            EngineHost.Frames(2);
            return Find<SelectChoppa>("SelectChoppa");
        }

        [Fact]
        public void SplashTurnsTheOldMuteFlagIntoVolumesAndFadesToTheMenu()
        {
            // Saving the old mute flag first means the splash reads it from storage rather than
            // from memory alone.
            State.IsSoundMuted = true;
            GlobalPlayerState.Save();

            EngineHost.LoadScene("splash");
            int frames = FramesUntil(() => Application.loadedLevelName == "menutest", 400);

            // One second on screen, then twice the one-second fade.
            Assert.InRange(frames, 170, 200);
            // Fixing the frame rate at 60 turns the three seconds into about 180 frames, inside
            // the 170 to 200 window above.
            Assert.Equal(60, Application.targetFrameRate);
            // -80 is the mixer's silent level: the mute flag becomes that level for both sound and
            // music, stored in PlayerPrefs and applied to the mixer, and the flag is cleared
            // afterwards.
            Assert.Equal(-80f, PlayerPrefs.GetFloat("SoundVolume"));
            Assert.Equal(-80f, PlayerPrefs.GetFloat("MusicVolume"));
            float music;
            Assert.True(Resources.Load<AudioMixer>("Main").GetFloat("MusicVolume", out music));
            Assert.Equal(-80f, music);
            Assert.False(State.IsSoundMuted);
        }

        [Fact]
        public void MainMenuStartSyncsSignsInPlaysMusicAndShowsTheAdsAndDialogs()
        {
            // A phone: desktop and TV players keep the saved EMP flags.
            Application.platform = RuntimePlatform.IPhonePlayer;
            // Cleared and saved so the menu's start can be seen setting it back on the phone
            // platform.
            State.SelectedChoppa.EMPVulnerable = false;
            GlobalPlayerState.Save();
            // The cached settings match the assertions below: a time to live counted from now
            // keeps the cache current, one interstitial is expected on this visit, and the
            // cross-promo dialog shows the cached promotion's name.
            PromotionData cached = new PromotionData
            {
                cacheTimeToLive = 3600,
                cacheTimestamp = DateTime.Now,
                interstitialSettings = new InterstitialSettings { adInterval = 2, initialAdCounterValue = 2, proprietaryAdInterval = 1, initialProprietaryCounterValue = 1 },
                campaignSettings = new CampaignSettings { id = "spring", enabled = true },
                promotions = new List<Promotion> { new Promotion { name = "OTHER GAME", description = "FLY MORE", buttonText = "GET IT" } }
            };
            // File.Create replaces any cache left from an earlier test, and the using block closes
            // the file before the scene reads it.
            using (FileStream file = File.Create(Path.Combine(dataPath, "promotioncache")))
                new XmlSerializer(typeof(PromotionData)).Serialize(file, cached);
            // Taken before loading so the check below counts only interstitials shown on this
            // visit.
            int interstitials = Ads.InterstitialsShown;

            EngineHost.LoadScene("menutest");
            EngineHost.Frames(2);

            Assert.Equal("en", LanguageManager.Instance.CurrentlyLoadedCulture.languageCode);
            Assert.True(State.SelectedChoppa.EMPVulnerable);
            MusicPlayer music = Find<MusicPlayer>("MusicPlayer");
            AudioSource source = music.GetComponent<AudioSource>();
            // The menu track depends on whether the seasonal date range is active today, so the
            // expected clip is chosen the same way instead of being fixed.
            bool christmas = music.gameObject.GetComponentsInChildren<DisableByDateRange>(true)[0].IsDateRangeActive();
            Assert.True(source.isPlaying);
            Assert.Same(christmas ? music.menuMusicChristmas : music.menuMusic, source.clip);
            Assert.True(Social.localUser.authenticated);
            Assert.False(State.isFirstTimeGameServicesAuthentication);
            Assert.True(Find<PromotionManager>("PromotionManager").IsFinished());
            Assert.Equal(interstitials + 1, Ads.InterstitialsShown);
            Assert.Equal("OTHER GAME", Find<CrossPromoDialog>("Canvas/CrossPromoDialog").nameText.text);
            Assert.True(Shown("Canvas/GdprDialog"));
            Assert.False(Shown("Canvas/VirtualJoystickDialog"));

            // Consent is asked once; after the tutorial the stick dialog opens once.
            Find<MainMenu>("MainMenu").AcceptGDPRConsent();
            Assert.False(Shown("Canvas/GdprDialog"));
            State.OnFinishTutorial();
            for (int visit = 0; visit < 2; visit++)
            {
                EngineHost.LoadScene("menutest");
                EngineHost.Frames(2);
                Assert.False(Shown("Canvas/GdprDialog"));
                // visit == 0 holds only on the first pass; because the dialog is closed each time,
                // the second visit shows it only if the menu asks again.
                Assert.Equal(visit == 0, Shown("Canvas/VirtualJoystickDialog"));
                Find<MainMenu>("MainMenu").CloseVirtualJoystickDialog();
            }
        }

        [Fact]
        public void MainMenuButtonsOpenTheirScreensLinksAndExit()
        {
            EngineHost.LoadScene("menutest");
            EngineHost.Frames(2);
            MainMenu menu = Find<MainMenu>("MainMenu");

            // Escape toggles the exit dialog; one frame after each press lets the update read the
            // key.
            Input.PressKey(KeyCode.Escape);
            EngineHost.Frame();
            Assert.True(Shown("Canvas/ExitDialog"));
            Input.PressKey(KeyCode.Escape);
            EngineHost.Frame();
            Assert.False(Shown("Canvas/ExitDialog"));

            // All five link and board actions run under one capture, and each expected address or
            // message is then looked for anywhere in the text.
            string output = Output(() =>
            {
                Find<LeaderboardButton>("Canvas/LeaderboardButton").OpenLeaderboard();
                menu.ShowTwitter();
                menu.ShowFacebook();
                menu.ShowWeb();
                Find<FeedbackButton>("Canvas/FeedbackButton").GoToFeedback();
            });
            Assert.Contains("Social: show leaderboards", output);
            // The feedback form is matched only by its "/viewform" fragment.
            foreach (string url in new[] { Constants.CHOPPA_TWITTER, Constants.CHOPPA_FACEBOOK, Constants.CHOPPA_WEB, "/viewform" })
                Assert.Contains(url, output);

            // Before the tutorial, play goes through the loading screen; afterwards to choppa select.
            menu.SelectChoppa();
            Assert.Equal("loadingscreen", Application.loadedLevelName);
            // Leaving for the loading screen also stops the menu music.
            Assert.False(MusicPlayer.Instance.GetComponent<AudioSource>().isPlaying);
            State.OnFinishTutorial();
            // Each button leaves the scene, so the menu is reloaded and its MainMenu found again
            // before the next button is pressed.
            EngineHost.LoadScene("menutest");
            Find<MainMenu>("MainMenu").SelectChoppa();
            Assert.Equal("selectchoppa", Application.loadedLevelName);

            EngineHost.LoadScene("menutest");
            Find<MainMenu>("MainMenu").ShowConfigureScene();
            Assert.Equal("configuremenu", Application.loadedLevelName);

            EngineHost.LoadScene("menutest");
            menu = Find<MainMenu>("MainMenu");
            menu.OpenExitDialog();
            menu.Quit();
            // The quit request is seen on the host's flag.
            Assert.True(EngineHost.QuitRequested);
        }

        [Fact]
        public void SettingsTogglesKeepTheirLevelsInPlayerPrefsAndShowTheVersion()
        {
            // A saved music level of -80 makes the music toggle start on with an OFF label, while
            // sound has no saved level and starts off with an ON label, so an on toggle marks a
            // muted channel.
            PlayerPrefs.SetFloat("MusicVolume", -80f);
            Application.version = "2.5";

            EngineHost.LoadScene("configuremenu");
            EngineHost.Frames(2);
            Toggle sound = Find<Toggle>("Canvas/SoundToggle");
            Toggle music = Find<Toggle>("Canvas/MusicToggle");

            Assert.True(music.isOn);
            Assert.Equal("MUSIC: OFF", Find<Text>("Canvas/MusicToggle/Label").text);
            Assert.False(sound.isOn);
            Assert.Equal("SOUND: ON", Find<Text>("Canvas/SoundToggle/Label").text);
            // Setting isOn runs the change handlers at once, with no frame advanced: sound on
            // stores -80 and music off stores 0.
            sound.isOn = true;
            music.isOn = false;
            Assert.Equal(-80f, PlayerPrefs.GetFloat("SoundVolume"));
            Assert.Equal(0f, PlayerPrefs.GetFloat("MusicVolume", 1));
            Assert.Equal("SOUND: OFF", Find<Text>("Canvas/SoundToggle/Label").text);
            Toggle stick = Find<Toggle>("Canvas/StickToggle");
            Assert.False(stick.isOn);
            stick.isOn = true;
            // The stick preference is stored as 1 for on.
            Assert.Equal(1f, PlayerPrefs.GetFloat(VirtualJoystick.PrefsKey));
            Assert.Equal("STICK: ON", Find<Text>("Canvas/StickToggle/Label").text);
            // The label is built from Application.version, set to 2.5 above.
            Assert.Equal("VERSION 2.5", Find<Text>("Canvas/Version").text);
        }

        [Fact]
        public void ChoppaSelectBrowsesShowsStatsAndSelectsOnlyUnlockedChoppas()
        {
            SelectChoppa select = LoadSelect();

            Assert.IsType<StarterChoppa>(select.DisplayedChoppa);
            Assert.Equal("STARTER", Find<Text>("Canvas/UIParent/ChoppaName").text);
            // The starter preview: base power 1 plus ratio 1, 18 units of bar each, two icons lit.
            Assert.Equal(36f, Find<RectTransform>("Canvas/UIParent/Stats/Engine/Bar").sizeDelta.x);
            Image[] icons = Find<EngineStatsUIBar>("Canvas/UIParent/Stats/Engine/Icons").GetComponentsInChildren<Image>();
            Assert.Equal(new[] { "on", "on", "off" }, icons.Select(i => i.sprite.name));
            // The rank label is white for the starter and turns red for the last choppa below,
            // which needs rank 5.
            Assert.Equal(Color.white, Find<Text>("Canvas/UIParent/RequiredRank").color);

            select.NextChoppa();
            EngineHost.Frames(2);
            // For the rescue choppa the engine bar is expected at 54, three 18-unit steps against
            // the starter's two.
            Assert.IsType<BasicChoppa>(select.DisplayedChoppa);
            Assert.Equal("RESCUE", Find<Text>("Canvas/UIParent/ChoppaName").text);
            // The bars read the new preview, not the one it replaced.
            Assert.Equal(54f, Find<RectTransform>("Canvas/UIParent/Stats/Engine/Bar").sizeDelta.x);
            // A locked choppa hides the play button and leaves the selection unchanged, so
            // browsing alone does not select it.
            Assert.False(Shown("Canvas/UIParent/PlayButton"));
            Assert.IsType<StarterChoppa>(State.SelectedChoppa);

            // Wrapping back from the first shows the last, which needs rank 5.
            select.PreviousChoppa();
            // From the rescue choppa the first step back reaches the starter, and the second wraps
            // to the end of the list.
            select.PreviousChoppa();
            EngineHost.Frames(2);
            Assert.IsType<GoldenBoyChoppa>(select.DisplayedChoppa);
            Assert.Equal(Color.red, Find<Text>("Canvas/UIParent/RequiredRank").color);

            // Stepping forward from the last wraps to the starter, which is unlocked, so landing
            // on it selects it and brings the play button back.
            select.NextChoppa();
            Assert.Same(select.DisplayedChoppa, State.SelectedChoppa);
            Assert.True(Shown("Canvas/UIParent/PlayButton"));

            // The locked sled is listed only in its season.
            bool season = select.gameObject.GetComponentsInChildren<DisableByDateRange>(true)[0].IsDateRangeActive();
            Assert.Equal(season, select.Choppas.Any(c => c is SantaSledChoppa));
        }

        [Fact]
        public void ChoppaSelectStepsOneChoppaAtATimeAfterTheLockedSledIsDropped()
        {
            SelectChoppa select = LoadSelect();
            // Out of season the sled's object is inactive, as its date range leaves it.
            At("SelectChoppa/SeasonalSled")?.SetActive(false);
            select.DisplayedChoppa = select.Choppas.Last();
            // The list is rebuilt from player state after the object change; showing the last
            // entry first makes the steps start from the end.
            select.UpdateChopperList(State);

            // With the sled gone, vacuum sits just before golden, so one step back and one forward
            // must each move exactly one place.
            select.PreviousChoppa();
            Assert.IsType<VacuumChoppa>(select.DisplayedChoppa);
            select.NextChoppa();
            Assert.IsType<GoldenBoyChoppa>(select.DisplayedChoppa);
            // Resetting progress keeps the displayed choppa instead of jumping back to the start.
            select.OnResetProgress();
            Assert.IsType<GoldenBoyChoppa>(select.DisplayedChoppa);
        }

        [Fact]
        public void BuyingWithCoinsOrInAppAndTooFewCoinsOffersCoins()
        {
            State.GiveCoins(300);
            SelectChoppa select = LoadSelect();

            // 300 coins is exactly the rescue choppa's price, since the balance ends at 0 after
            // buying it.
            select.NextChoppa();
            select.PurchaseChoppa();
            Assert.Equal(0, State.coins);
            Assert.Equal("0", Find<Text>("Canvas/UIParent/Coins").text);
            Assert.IsType<BasicChoppa>(State.SelectedChoppa);
            Assert.Same(State.SelectedChoppa, select.DisplayedChoppa);
            Assert.True(select.DisplayedChoppa.Unlocked);
            Assert.True(Shown("Canvas/UIParent/PlayButton"));

            // The store answers unpaid unless told otherwise.
            select.NextChoppa();
            select.PurchaseAsIAP();
            Assert.False(select.DisplayedChoppa.Unlocked);
            // The unpaid answer leaves the owned list at two, starter and rescue; the paid answer
            // below adds a third.
            Assert.Equal(2, State.Choppas.Count);
            // The finally restores the unpaid answer so a failed call here cannot leave the store
            // paying in later tests.
            try
            {
                Store.AnswerPaid(true);
                select.PurchaseAsIAP();
            }
            finally
            {
                Store.AnswerPaid(false);
            }
            Assert.IsType<ImaginaryChoppa>(State.SelectedChoppa);
            Assert.True(State.SelectedChoppa.Unlocked);
            Assert.Equal(3, State.Choppas.Count);

            // With no coins left, buying fails and the coin offer appears only after a delay,
            // shown here within 40 frames.
            select.NextChoppa();
            select.PurchaseChoppa();
            Assert.False(select.DisplayedChoppa.Unlocked);
            Assert.False(Shown("Canvas/OfferCoinsDialog"));
            EngineHost.Frames(40);
            Assert.True(Shown("Canvas/OfferCoinsDialog"));
        }

        [Fact]
        public void UpgradesCostCoinsOnceAndMaxingAllGivesTheAchievement()
        {
            State.GiveCoins(100);
            SelectChoppa select = LoadSelect();
            Choppa choppa = State.SelectedChoppa;

            // Traced costs: the first engine step takes 5 of 100, leaving 95; armor and ladder
            // then take 10 more, leaving 85.
            select.AddEngine();
            Assert.Equal(1, choppa.Power);
            Assert.Equal(95, State.coins);
            // Subtracting keeps the unlocked level, so adding it back charges nothing.
            select.SubtractEngine();
            select.AddEngine();
            Assert.Equal(1, choppa.Power);
            Assert.Equal(95, State.coins);
            select.AddArmor();
            select.AddLadder();
            select.SubtractLadder();
            // Ladder drops to 0 while its unlocked level stays 1, so adding it again later would
            // be free.
            Assert.Equal((1, 1, 0, 1), (choppa.Armor, choppa.UnlockedArmor, choppa.Ladder, choppa.UnlockedLadder));
            Assert.Equal(85, State.coins);
            Assert.Equal(15, select.GetUpgradeCost(2));

            // Every other upgrade is forced to its maximum so the one remaining engine step
            // completes the set; that step costs 25, taking 85 to 60, and reports the achievement.
            choppa.Power = choppa.UnlockedPower = 4;
            choppa.Armor = choppa.UnlockedArmor = choppa.Ladder = choppa.UnlockedLadder = GlobalPlayerState.MAX_ARMOR;
            string output = Output(select.AddEngine);
            Assert.Equal(GlobalPlayerState.MAX_POWER, choppa.Power);
            Assert.Equal(60, State.coins);
            Assert.Contains("achievement.maxed_out_baby", output);
            // At the maximum a further add is ignored and charges nothing.
            select.AddEngine();
            Assert.Equal(60, State.coins);
        }

        [Fact]
        public void CoinsForAnAdDoublerDesertUnlockLevelSelectAndFly()
        {
            State.OnFinishTutorial();
            SelectChoppa select = LoadSelect();

            // Opening the offer directly disables the play button behind it until the dialog
            // closes.
            select.offerCoinsDialog.SetActive(true);
            EngineHost.Frame();
            Assert.True(Find<Button>("Canvas/OfferCoinsDialog/Dialog/Ads").interactable);
            Assert.False(Find<Button>("Canvas/UIParent/PlayButton").interactable);
            // The ad reward puts 20 coins on the empty balance, and the ad button turns off once
            // used.
            select.offerCoinsDialog.GetComponent<OfferCoinsDialog>().CoinsWithAd();
            EngineHost.Frame();
            Assert.Equal(20, State.coins);
            Assert.Equal("20", Find<Text>("Canvas/UIParent/Coins").text);
            Assert.False(Find<Button>("Canvas/OfferCoinsDialog/Dialog/Ads").interactable);
            select.offerCoinsDialog.GetComponent<OfferCoinsDialog>().CloseDialog();
            Assert.True(Find<Button>("Canvas/UIParent/PlayButton").interactable);

            // The golden choppa doubles coins itself, so the doubler offer hides while it is shown.
            select.PreviousChoppa();
            Assert.False(Shown("Canvas/UIParent/CoinDoublerButton"));
            select.NextChoppa();
            Assert.True(Shown("Canvas/UIParent/CoinDoublerButton"));

            select.LevelSelect();
            EngineHost.Frame();
            SelectLevelDialog levels = Find<SelectLevelDialog>("Canvas/LevelSelectDialog");
            Assert.False(Find<Button>("Canvas/UIParent/PlayButton").interactable);
            // The first attempt without enough coins opens the discount offer; watching the ad
            // lowers the desert cost to the discounted price.
            levels.UnlockDesert();
            EngineHost.Frame();
            Find<LevelUnlockDiscountOfferDialog>("Canvas/DesertDiscountDialog").WatchAdForDiscount();
            Assert.Equal(GlobalPlayerState.DISCOUNTED_DESERT_COST, State.DesertCost);
            Assert.False(Shown("Canvas/DesertDiscountDialog"));
            // Adding the discounted price less the 20 already held makes the second unlock spend
            // the balance down to exactly 0.
            State.GiveCoins(GlobalPlayerState.DISCOUNTED_DESERT_COST - 20);
            levels.UnlockDesert();
            Assert.Equal(0, State.coins);
            Assert.Contains(LevelConfig.Level.DESERT, State.GetUnlockedLevels());
            Assert.True(Shown("Canvas/LevelSelectDialog/Dialogs/DesertUnlockedDialog"));

            // Flying records the level name and level 1, and the scene changes only after a delay
            // of 29 to 32 frames.
            levels.FlyDesert();
            Assert.Equal("desert", SelectChoppa.loadedLevel);
            Assert.Equal(1, LevelConfig.levelNumber);
            int frames = FramesUntil(() => Application.loadedLevelName != "selectchoppa", 60);
            Assert.InRange(frames, 29, 32);
            Assert.Equal("loadingscreen", Application.loadedLevelName);
        }

        [Theory]
        [InlineData(false, "tutorial")]
        [InlineData(true, "survival")]
        public void LoadingScreenLoadsTheChosenLevelOrTheTutorialFirst(bool passedTutorial, string expected)
        {
            // The chosen level is honoured only once the tutorial is passed; otherwise the loading
            // screen goes to the tutorial.
            if (passedTutorial)
                State.OnFinishTutorial();
            // Set directly, as the selector would when flying.
            SelectChoppa.loadedLevel = "survival";

            EngineHost.LoadScene("loadingscreen");
            EngineHost.Frame();

            Assert.Equal(expected, Application.loadedLevelName);
        }

        [Fact]
        public void RankTextAndProgressFollowAwesomeness()
        {
            // On the editor platform the debug panel is shown, which holds the rank readout
            // checked below.
            Application.platform = RuntimePlatform.WindowsEditor;
            // Awesomeness 5 of the 10 needed for the next rank gives progress 0.5 and a 50-unit
            // bar.
            State.awesomeness = 5;
            EngineHost.LoadScene("menutest");
            EngineHost.Frames(2);
            Text rank = Find<Text>("Canvas/Rank");
            RectTransform bar = Find<Image>("Canvas/Rank/CurrentProgress").rectTransform;

            Assert.Equal("RANK 0", rank.text);
            Assert.Equal(50f, bar.sizeDelta.x);
            Assert.Equal("Rank 0 Awesomeness: 5\n Next: 10\n Progress 0.5", Find<Text>("Canvas/Debug/RankDebug").text);

            // Reaching 10 ranks up within one frame, adds the particle under the rank label and
            // empties the bar for the new rank.
            State.awesomeness = 10;
            EngineHost.Frame();
            Assert.Equal("RANK 1", rank.text);
            Assert.True(Shown("Canvas/Rank/RankUpParticle(Clone)"));
            Assert.Equal(0f, bar.sizeDelta.x);

            // At 20 the bar grows back to 50 over frames instead of jumping, so 70 frames are
            // allowed and the check uses three decimals.
            State.awesomeness = 20;
            EngineHost.Frames(70);
            Assert.Equal(50f, bar.sizeDelta.x, 3);
        }

        [Fact]
        public void AchievementsAndLeaderboardsSignInFirstAndOwnedChoppasReportTheirs()
        {
            // Not a first-time sign-in, so the menu stays signed out on load and showing
            // achievements has to sign in first.
            State.isFirstTimeGameServicesAuthentication = false;
            // An unlocked military choppa is saved so the selector finds it owned on load.
            State.Choppas.Add(new MilitaryChoppa { Unlocked = true });
            GlobalPlayerState.Save();
            EngineHost.LoadScene("menutest");
            EngineHost.Frames(2);
            Assert.False(Social.localUser.authenticated);

            // The request flag is cleared once the achievements have been shown after signing in.
            string output = Output(Find<MainMenu>("MainMenu").ShowAchievementUI);
            Assert.Contains("Social: signed in", output);
            Assert.Contains("Social: show achievements", output);
            Assert.False(MainMenu.askedToOpenAchievementUI);
            Assert.Contains("Social: show leaderboards", Output(Find<MainMenu>("MainMenu").ShowLeaderboardUI));

            SelectChoppa select = LoadSelect();
            // Seven steps forward, then one back and one forward, end on the military choppa, and
            // selecting it reports its ownership achievement at 100.
            for (int i = 0; i < 7; i++)
                select.NextChoppa();
            output = Output(select.PreviousChoppa);
            output += Output(select.NextChoppa);
            Assert.IsType<MilitaryChoppa>(State.SelectedChoppa);
            Assert.Contains("report progress 100 of achievement.black_rescue_ops", output);
        }

        [Theory]
        [InlineData(RuntimePlatform.WindowsEditor, true, true, false)]
        [InlineData(RuntimePlatform.Android, true, false, true)]
        [InlineData(RuntimePlatform.IPhonePlayer, false, false, true)]
        public void MenuSceneryMovesAndFollowsThePlatform(RuntimePlatform platform, bool exit, bool debug, bool plainHighlight)
        {
            // Each platform row sets whether the exit button and debug panel show and whether the
            // play button's highlight trigger matches its normal one.
            Application.platform = platform;
            EngineHost.LoadScene("menutest");
            // Sixty frames give the scrolling background and bobbing choppa time to move into the
            // ranges below.
            EngineHost.Frames(60);

            Assert.InRange(Find<ScrollTexture>("Canvas/Background").x, 0.12f, 0.13f);
            Assert.InRange(Find<Transform>("Canvas/Choppa").localPosition.y, 100.01f, 110);
            Assert.Equal(exit, Shown("Canvas/ExitButton"));
            Assert.Equal(debug, Shown("Canvas/Debug"));
            AnimationTriggers triggers = Find<Button>("Canvas/PlayButton").animationTriggers;
            Assert.Equal(plainHighlight, triggers.highlightedTrigger == triggers.normalTrigger);
        }

        [Fact]
        public void FpsDisplayCamerasCloudsAndReskinnedPeople()
        {
            Application.platform = RuntimePlatform.WindowsEditor;
            // The splash runs for one frame before the select scene loads, where the editor
            // platform shows the FPS counter.
            EngineHost.LoadScene("splash");
            EngineHost.Frame();
            EngineHost.LoadScene("selectchoppa");
            EngineHost.Frames(2);
            Assert.True(Shown("FPS"));
            // The expected camera x grows with the aspect ratio, 3.4 for each unit of aspect.
            Assert.Equal(3.4f * Camera.main.aspect, Camera.main.transform.position.x, 4);

            EngineHost.LoadScene("testscene");
            // A crane module as the level places them, for its shaking lamp.
            UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Oil Rig/Blockers/0/Crane"), new Vector3(100, 0, 0), Quaternion.identity);
            EngineHost.Frames(120);

            // Clouds sit at a twentieth of the camera's x after it has moved for 120 frames.
            Assert.Equal(Camera.main.transform.position.x / 20, At("Clouds").transform.position.x, 4);
            Human human = UnityEngine.Object.FindObjectOfType<Human>();
            Sprite sprite = human.GetComponent<SpriteRenderer>().sprite;
            // The reskinned sprite must be the very object loaded from the sheet folder the
            // component names, under the same sprite name.
            Assert.Same(Resources.Load<Sprite>("Characters/" + human.GetComponent<ReSkinAnimation>().spriteSheetName + "/" + sprite.name), sprite);
            Vector3 lamp = At("Crane(Clone)/ShakyLamp").transform.localPosition;
            // The lamp must have left its start at (4, 2), yet stay within 0.05 of it on each axis
            // after 120 frames.
            Assert.NotEqual(new Vector3(4, 2, 0), lamp);
            Assert.InRange(lamp.x, 3.95f, 4.05f);
            Assert.InRange(lamp.y, 1.95f, 2.05f);
        }
    }
}

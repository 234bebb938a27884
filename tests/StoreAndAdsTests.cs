/*
 * Checks rules beneath the menus using engine objects built in each test. The AdManager's
 * interstitial and own-ad counters are fed from a PromotionManager's failsafe data. The tests also
 * cover rewarded videos, store purchases, text and bar binding, cooldown buttons, a scene
 * transition and the rating prompt. Ads.SetRewardedVideoFinishes and Store.AnswerPaid switch what
 * the ad and store layers answer, and tests that flip them restore them in finally blocks.
 * Reflection is used twice: to clear AdManager's static flag in the constructor, and to end a
 * profile cooldown by hand.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using AppStore;
using CydeVik.Promotion;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Ads = AdNetwork.Ads;

namespace Tests
{
    /// <summary>
    /// The rules under the menus: ad counting and rewarded videos, the app store, bound texts
    /// and bars, cooldown buttons, scene transitions and the rating prompt.
    /// </summary>
    public class StoreAndAdsTests : GameTest
    {
        public StoreAndAdsTests()
        {
            // AdManager keeps its counters in private statics for the whole run and has no reset.
            typeof(AdManager).GetField("countersStarted", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        }

        private static GlobalPlayerState State => GlobalPlayerState.Instance;

        /// <summary>
        /// The ad manager beside a promotion manager whose data has these interstitial settings.
        /// </summary>
        private static AdManager Services(InterstitialSettings settings)
        {
            GameObject services = new GameObject("Services");
            // The settings reach the ad manager only as failsafe data on a PromotionManager placed
            // on the same GameObject. No load is started, so that data is what it reads.
            services.AddComponent<PromotionManager>().failsafePromotionData = new PromotionData { interstitialSettings = settings };
            return services.AddComponent<AdManager>();
        }

        private static SelectChoppa LoadSelect()
        {
            EngineHost.LoadScene("selectchoppa");
            EngineHost.Frames(2);
            // Two frames let the select screen start before its component is looked up.
            return UnityEngine.Object.FindObjectOfType<SelectChoppa>();
        }

        private static GameObject Child(string root, string path)
        {
            // GameObject.Find needs the named root to be active; Transform.Find then walks the
            // path below it.
            return GameObject.Find(root).transform.Find(path).gameObject;
        }


        [Theory]
        [InlineData(3, 0, "--+--+")]
        [InlineData(3, 2, "+--+--")]
        [InlineData(1, 0, "++++++")]
        [InlineData(0, 5, "------")]
        public void AnInterstitialShowsEachAdIntervalLevelEndsCountedFromTheInitialValue(int interval, int initial, string expected)
        {
            // Each round counts one level end and then asks for an ad, and the string records +
            // when InterstitialsShown rose. Interval 3 from 0 shows on every third end; from 2 it
            // shows at the first end; interval 1 shows on every end, and interval 0 never shows.
            AdManager ads = Services(new InterstitialSettings { adInterval = interval, initialAdCounterValue = initial });
            string shown = string.Empty;
            int done = 0;

            for (int i = 0; i < expected.Length; i++)
            {
                int before = Ads.InterstitialsShown;
                ads.IncrementInterstitialCounter();
                ads.ShowInterstitialIfNeeded(() => done++);
                shown += Ads.InterstitialsShown > before ? "+" : "-";
            }

            Assert.Equal(expected, shown);
            // onDone runs every round, whether or not an ad was shown.
            Assert.Equal(expected.Length, done);
        }

        [Fact]
        public void OurOwnAdTakesItsTurnEachProprietaryInterval()
        {
            // With interval 2 from 1 there is no turn at count 1. After one increment there is a
            // turn, and taking it uses it up. The count 3 gives none, and 4 gives the next turn.
            AdManager ads = Services(new InterstitialSettings { proprietaryAdInterval = 2, initialProprietaryCounterValue = 1 });

            Assert.False(ads.TakeProprietaryAdTurn());
            ads.IncrementInterstitialCounter();
            Assert.True(ads.TakeProprietaryAdTurn());
            Assert.False(ads.TakeProprietaryAdTurn());
            ads.IncrementInterstitialCounter();
            Assert.False(ads.TakeProprietaryAdTurn());
            ads.IncrementInterstitialCounter();
            Assert.True(ads.TakeProprietaryAdTurn());
        }

        [Fact]
        public void WithoutPromotionDataNoAdIsDueAndOnDoneStillRuns()
        {
            // There is no PromotionManager beside this AdManager, so it has no settings to count
            // with.
            AdManager ads = new GameObject("Services").AddComponent<AdManager>();
            int before = Ads.InterstitialsShown;
            bool done = false;

            ads.IncrementInterstitialCounter();
            ads.ShowInterstitialIfNeeded(() => done = true);

            Assert.True(done);
            Assert.Equal(before, Ads.InterstitialsShown);
            Assert.False(ads.TakeProprietaryAdTurn());
        }

        [Fact]
        public void ASkippedRewardedVideoPassesFalseAndPaysNothing()
        {
            SelectChoppa select = LoadSelect();
            // The coin offer dialog is opened and one frame runs before any video is shown.
            select.offerCoinsDialog.SetActive(true);
            EngineHost.Frame();
            bool? finished = null;

            try
            {
                // Rewarded videos are set to be skipped here; the finally block restores finishing
                // even if an assertion throws.
                Ads.SetRewardedVideoFinishes(false);
                UnityEngine.Object.FindObjectOfType<AdManager>().ShowRewardedVideo(f => finished = f);
                select.offerCoinsDialog.GetComponent<OfferCoinsDialog>().CoinsWithAd();
                // The discount callback fails the test if it is ever called.
                select.DesertWithAd(() => Assert.Fail("no discount for a skipped video"));
            }
            finally
            {
                Ads.SetRewardedVideoFinishes(true);
            }

            Assert.False(finished);
            // No coins, no store cooldown started and an unchanged desert cost: a skipped video
            // pays nothing.
            Assert.Equal(0, State.coins);
            Assert.Equal(0, Timers.GetRemaining(Timer.STORE_COIN_REWARD_COOLDOWN));
            Assert.Equal(GlobalPlayerState.BASE_DESERT_COST, State.DesertCost);
        }

        [Fact]
        public void TheStoreAnswersUnpaidSoNamesFallBackAndPurchasesChangeNothing()
        {
            SelectChoppa select = LoadSelect();
            IAPUtil iap = UnityEngine.Object.FindObjectOfType<IAPUtil>();
            // The choppa shown after NextChoppa is matched to the store's "basic" product. With no
            // title or price from the store, its name falls back to RESCUE and the price text is
            // empty.
            select.NextChoppa();
            EngineHost.Frame();

            Assert.Null(iap.GetLocalizedTitle("basic"));
            Assert.Null(iap.GetLocalizedPriceString("basic"));
            Assert.Equal("RESCUE", select.DisplayedChoppa.Name);
            Assert.Equal(string.Empty, Child("Canvas", "UIParent/Upgrades/PurchaseInfo/Price").GetComponent<Text>().text);

            // The first purchase is answered unpaid; the second is paid for a product that unlocks
            // no choppa. Neither adds a choppa to the profile.
            iap.PurchaseIAP("basic");
            try
            {
                // Paid, but for a product that is no choppa.
                Store.AnswerPaid(true);
                iap.PurchaseIAP("coindoubler");
            }
            finally
            {
                Store.AnswerPaid(false);
            }

            Assert.IsType<StarterChoppa>(Assert.Single(State.Choppas));
            Assert.False(select.DisplayedChoppa.Unlocked);
        }

        [Fact]
        public void ATextBinderReadsItsTargetEveryFrameAndAMissingMemberGivesAnEmptyValue()
        {
            // A prefab instance outside any scene; one frame lets its text binders read the
            // mission set on it.
            GameObject panel = UnityEngine.Object.Instantiate(Host.Prefabs.MissionPanel);
            SavePeople mission = new SavePeople();
            panel.GetComponent<MissionPanel>().SetMission(mission);
            EngineHost.Frame();
            Text progress = panel.transform.Find("Progress").GetComponent<Text>();

            Assert.Equal(mission.MissionText, panel.transform.Find("Mission").GetComponent<Text>().text);
            Assert.Equal("0%", progress.text);
            mission.OnMissionEvent(new MissionEvent(MissionEventType.PERSON_SAVE));
            EngineHost.Frame();
            // One save out of three shows as 33%.
            Assert.Equal("33%", progress.text);
            progress.GetComponent<TextBinder>().propertyPath = "Reward.Coins";
            EngineHost.Frame();
            // A path the target lacks gives an empty value, leaving only the % suffix of the text.
            Assert.Equal("%", progress.text);
        }

        [Fact]
        public void AnUpgradeBarWithoutTargetReadsTheSelectScreenAndLightsValueThenUnlocked()
        {
            SelectChoppa select = LoadSelect();
            // Power 2 and UnlockedPower 4 light five images: two on, two unlocked for levels 3 and
            // 4, and one off.
            select.DisplayedChoppa.Power = 2;
            select.DisplayedChoppa.UnlockedPower = 4;
            EngineHost.Frame();

            Image[] levels = Child("Canvas", "UIParent/Upgrades/EngineBar").GetComponentsInChildren<Image>();
            Assert.Equal(new[] { "on", "on", "unlocked", "unlocked", "off" }, levels.Select(i => i.sprite.name));
            // This bar has no target of its own, so it resolves the path against the select
            // screen.
            Assert.Equal(4, Child("Canvas", "UIParent/Upgrades/EngineBar").GetComponent<UiBar>().GetIntValue("DisplayedChoppa.UnlockedPower"));
        }

        [Fact]
        public void ACooldownButtonIsInteractableOnlyWhenItsTimerRanOutAndNotForced()
        {
            GameObject panel = UnityEngine.Object.Instantiate(Host.Prefabs.MissionPanel);
            EngineHost.Frame();
            Button reroll = panel.transform.Find("RerollButton").GetComponent<Button>();
            TimerButton timer = reroll.GetComponent<TimerButton>();
            Assert.True(reroll.interactable);

            // Forcing disables the button even though the timer has run out.
            timer.forceInteractableToDisabled = true;
            EngineHost.Frame();
            Assert.False(reroll.interactable);
            timer.forceInteractableToDisabled = false;
            // With the force cleared, starting the cooldown keeps the button disabled.
            Timers.ResetTimer(Timer.MISSION_REROLL_COOLDOWN);
            EngineHost.Frame();
            Assert.False(reroll.interactable);

            // The profile's cooldowns are internal; end this one by hand as an hour passing would.
            TimerData timers = (TimerData)typeof(GlobalPlayerState).GetField("timerData", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(State);
            // Storing a tick just before now makes the cooldown over by the next frame.
            timers.TimerValues[Timer.MISSION_REROLL_COOLDOWN] = DateTime.UtcNow.Ticks - 1;
            EngineHost.Frame();
            Assert.True(reroll.interactable);
        }

        [Fact]
        public void ATransitionWithoutSceneChangeFadesOutAndStays()
        {
            LoadSelect();
            SceneTransition transition = UnityEngine.Object.FindObjectOfType<SceneTransition>();
            // With noSceneChange set, initialize fades out but does not load the named scene.
            transition.noSceneChange = true;

            transition.initialize("menutest");
            EngineHost.Frames(60);

            Assert.Equal("selectchoppa", Application.loadedLevelName);
            // After 60 frames the scene is still selectchoppa and GUI alpha is 1, so the fade has
            // ended fully covered and stays that way.
            Assert.Equal(1f, GUI.color.a);
        }

        [Fact]
        public void TheRatingPromptShowsOnceAtTheFifthSignificantEvent()
        {
            AppiraterUtil.InitAppirater();

            // Output captures what the calls print: the first four events print no prompt, the
            // fifth prints it, and the sixth does not repeat it.
            string before = Output(() =>
            {
                for (int i = 0; i < 4; i++)
                    AppiraterUtil.SignificantAppiraterEvent();
            });
            string fifth = Output(AppiraterUtil.SignificantAppiraterEvent);
            string sixth = Output(AppiraterUtil.SignificantAppiraterEvent);

            Assert.DoesNotContain("rate it", before);
            Assert.Contains("rate it", fifth);
            Assert.DoesNotContain("rate it", sixth);
        }
    }
}

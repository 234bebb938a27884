/*
 * Builds the choppa select scene: a camera with SelectChoppaCamera, the shared objects from
 * Scenes.Common, a PlayerSpawn preview given Prefabs.Choppas, and a canvas of panels and dialogs.
 * Each button of the main panel is added to own as it is made. That one list goes to SelectChoppa
 * as dialogOwnButtons and to SelectLevelDialog as buttonsToBeDisabled. The level dialog's buttons
 * are gathered in levelButtons instead. Labels that show the displayed choppa go through
 * Prefabs.Bind with a path such as DisplayedChoppa.Cost.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    /// <summary>
    /// The choppa select scene: the spawned preview, its stats, upgrades and purchase, and the
    /// coin offer, coin doubler, level select and desert discount dialogs.
    /// </summary>
    public static class SelectScene
    {
        /// <summary>
        /// The two arrays pair by index: the bar named after upgrades[i] reads powers[i]. So
        /// EngineBar reads DisplayedChoppa.Power, while Armor and Ladder match their own names.
        /// Both arrays need the same length.
        /// </summary>
        private static readonly string[] upgrades = { "Engine", "Armor", "Ladder" };
        private static readonly string[] powers = { "Power", "Armor", "Ladder" };

        public static void Build()
        {
            Camera().Add<SelectChoppaCamera>();
            Scenes.Common();
            Obj("ChoppaPreview").Add<PlayerSpawn>(p => p.choppaPrefabs = Prefabs.Choppas);
            GameObject canvas = Canvas();
            GameObject ui = Obj("UIParent", canvas);
            // own starts with the four navigation buttons. The upgrade loop adds six more, and the
            // purchase buttons and coin doubler button follow.
            List<GameObject> own = new List<GameObject>
            {
                Button(ui, "PlayButton", "PLAY"), Button(ui, "BackButton", "BACK"),
                Button(ui, "NextButton", ">"), Button(ui, "PreviousButton", "<"),
            };
            Prefabs.Bind(ui, "ChoppaName", "{}", "DisplayedChoppa.Name");
            Prefabs.Bind(ui, "ChoppaInfo", "{}", "DisplayedChoppa.Info");
            // Bind returns a Text here, and RequiredRank is added to that Text's object.
            Prefabs.Bind(ui, "RequiredRank", "ui.select.requiredRank", "DisplayedChoppa.MinRank", true).gameObject.Add<RequiredRank>();
            Label(ui, "Coins", string.Empty).gameObject.Add<CoinTextUpdater>();
            Scenes.Rank(ui);

            GameObject stats = Obj("Stats", ui).With<StatsBar>();
            StatsRow<ArmorStatsBar, ArmorStatsUIBar>(stats, "Armor");
            StatsRow<EngineStatsBar, EngineStatsUIBar>(stats, "Engine");
            StatsRow<MassStatsBar, MassStatsUIBar>(stats, "Mass");

            GameObject upgrade = Obj("Upgrades", ui);
            // For i = 0, this makes EngineBar with propertyPath DisplayedChoppa.Power and
            // unlockedPath DisplayedChoppa.UnlockedPower, then the AddEngine and SubtractEngine
            // buttons.
            for (int i = 0; i < upgrades.Length; i++)
            {
                // The value is copied into a loop-local first. In a for loop, i is one variable
                // shared by every iteration, so the lambda would otherwise depend on when it runs.
                string power = powers[i];
                GameObject bar = Obj(upgrades[i] + "Bar", upgrade).With<UiBar>(u =>
                {
                    u.propertyPath = "DisplayedChoppa." + power; u.unlockedPath = "DisplayedChoppa.Unlocked" + power;
                    u.onSprite = Sprite("on"); u.offSprite = Sprite("off"); u.unlockedSprite = Sprite("unlocked");
                });
                // Each bar gets one image per power level, named Level1 through LevelMAX_POWER.
                for (int j = 1; j <= GlobalPlayerState.MAX_POWER; j++)
                    Obj("Level" + j, bar).Add<Image>();
                own.Add(Button(upgrade, "Add" + upgrades[i], "+"));
                own.Add(Button(upgrade, "Subtract" + upgrades[i], "-"));
            }
            GameObject purchase = Obj("PurchaseInfo", upgrade);
            own.Add(Button(purchase, "PurchaseWithCoins", "BUY"));
            own.Add(Button(purchase, "PurchaseAsIAP", "BUY NOW"));
            Prefabs.Bind(purchase, "Cost", "ui.select.choppaCost", "DisplayedChoppa.Cost", true);
            Prefabs.Bind(purchase, "Price", "{}", "DisplayedChoppa.LocalizedPriceString");
            // The doubler button joins own and is also handed to SelectChoppa separately, as
            // coinDoublerDialogButton.
            GameObject doublerButton = Button(ui, "CoinDoublerButton", "x2 COINS").With<CoinDoublerDialogButton>();
            own.Add(doublerButton);

            // Here the CoinDoubler parent stays active and only its Dialog child starts inactive.
            // The coin offer below is the reverse: the whole OfferCoinsDialog is inactive and its
            // Dialog child is active.
            GameObject doubler = Obj("CoinDoubler", canvas);
            GameObject doublerDialog = Obj("Dialog", doubler).Inactive();
            Label(doublerDialog, "Text", "DOUBLE ALL COINS");
            Button(doublerDialog, "CloseButton", "CLOSE");
            doubler.Add<CoinDoubler>(c => c.dialog = doublerDialog);

            GameObject offer = Obj("OfferCoinsDialog", canvas).Inactive();
            GameObject offerDialog = Obj("Dialog", offer);
            // The ad button and the countdown label below share the timer id
            // STORE_COIN_REWARD_COOLDOWN.
            GameObject ads = Button(offerDialog, "Ads", "WATCH AN AD FOR 20 COINS").With<TimerButton>(t => t.timerId = Timer.STORE_COIN_REWARD_COOLDOWN);
            ads.Add<CoinsWithAddButton>(c => c.coinEffect = Obj("CoinEffect", ads).Add<ParticleSystem>());
            Label(offerDialog, "Countdown", string.Empty).gameObject.Add<TimerCountdown>(t => Prefabs.Countdown(t, Timer.STORE_COIN_REWARD_COOLDOWN));
            Button(offerDialog, "CloseButton", "CLOSE");
            offer.Add<OfferCoinsDialog>();

            // The discount dialog reaches the game only as SelectLevelDialog.videoOfferDialog.
            GameObject discount = Obj("DesertDiscountDialog", canvas).Inactive().With<LevelUnlockDiscountOfferDialog>();
            Label(discount, "Text", "WATCH AN AD FOR HALF PRICE");
            Button(discount, "WatchAdButton", "WATCH");
            Button(discount, "CloseButton", "CLOSE");

            GameObject levels = Obj("LevelSelectDialog", canvas).Inactive().With<AudioSource>();
            GameObject dialogs = Obj("Dialogs", levels);
            // The desert locked dialog starts active and the unlocked one inactive. Oil rig,
            // unlock, desert, survival and close make up the dialog's five own buttons.
            List<GameObject> levelButtons = new List<GameObject> { Button(Obj("OilRigDialog", dialogs), "PlayButton", "OIL RIG") };
            GameObject locked = Obj("DesertLockedDialog", dialogs);
            levelButtons.Add(Button(locked, "UnlockButton", "UNLOCK DESERT"));
            Prefabs.Bind(locked, "Cost", "ui.select.desertCost", "DesertLevelCost", true);
            GameObject unlocked = Obj("DesertUnlockedDialog", dialogs).Inactive();
            levelButtons.Add(Button(unlocked, "PlayButton", "DESERT"));
            levelButtons.Add(Button(Obj("SurvivalDialog", dialogs), "PlayButton", "SURVIVAL"));
            levelButtons.Add(Button(levels, "CloseButton", "CLOSE"));
            levels.Add<SelectLevelDialog>(s =>
            {
                s.videoOfferDialog = discount; s.desertLockedDialog = locked; s.desertUnlockedDialog = unlocked;
                // Buttons is called on own here and again for SelectChoppa, so each script gets
                // its own array built from the same list.
                s.buttonsToBeDisabled = Buttons(own.ToArray()); s.dialogOwnButtons = Buttons(levelButtons.ToArray());
            });

            GameObject select = Obj("SelectChoppa");
            // SeasonalSled is filtered by the same CHRISTMAS date range as the music player's
            // Christmas child.
            Obj("SeasonalSled", select).Add<DisableByDateRange>(d => d.type = DisableByDateRange.Type.CHRISTMAS);
            select.Add<SelectChoppa>(s =>
            {
                s.coinDoublerDialogButton = doublerButton; s.dialogOwnButtons = Buttons(own.ToArray());
                s.errorClip = Clip("error"); s.purchaseClip = Clip("purchase"); s.ladderAdd = Clip("ladderAdd"); s.ladderRemove = Clip("ladderRemove");
                s.armorAdd = Clip("armorAdd"); s.armorRemove = Clip("armorRemove"); s.engineAdd = Clip("engineAdd"); s.engineRemove = Clip("engineRemove");
                s.offerCoinsDialog = offer; s.levelSelectDialog = levels;
            });
        }

        /// <summary>
        /// A stats row: the bar sized by the preview's value and the three icons lit by it.
        /// </summary>
        private static void StatsRow<TBar, TIcons>(GameObject stats, string name) where TBar : Component where TIcons : StatsUIBar
        {
            // Each row gets a bar with a RectTransform and the TBar script, plus an icon strip
            // named Icon1 to Icon3. That makes three icons whatever MAX_POWER is.
            GameObject row = Obj(name, stats);
            Obj("Bar", row).With<RectTransform>().Add<TBar>();
            GameObject icons = Obj("Icons", row).With<TIcons>(b => { b.onSprite = Sprite("on"); b.offSprite = Sprite("off"); });
            for (int i = 1; i <= 3; i++)
                Obj("Icon" + i, icons).Add<Image>();
        }
    }
}

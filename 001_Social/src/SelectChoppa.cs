/*
 * Drives the helicopter selection screen. It builds the list of choppas from the catalogue,
 * substituting the player's owned instances, and cycles through that list while spawning a
 * preview. It also handles purchases of choppas, stat upgrades and the desert level, plus coins
 * and discounts earned through rewarded ads, saving GlobalPlayerState after each change. Upgrades
 * apply to the globally selected choppa, which ActivateChoppa updates only when the displayed one
 * is unlocked. Escape closes one open dialog per press, or returns to the main menu.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Audio;
using System;
using CydeVik.Logging;
using CydeVik.Injection;
using UnityEngine.Analytics;

public class SelectChoppa : MonoBehaviour {
	public GameObject coinDoublerDialogButton;
	public Button[] dialogOwnButtons;

	/// <summary>
	/// Static, so the value set in Fly survives the scene load that follows.
	/// </summary>
	public static string loadedLevel;
	
	public Choppa DisplayedChoppa { get; set; }
	public Choppa[] Choppas { get; private set; }

	/// <summary>
	/// Position of DisplayedChoppa in Choppas, recomputed by UpdateChopperList; Array.FindIndex
	/// gives -1 when it is not in the list.
	/// </summary>
	private int index;

	private const int MAX_POWER = 5;
	private const int MAX_ARMOR = 5;
	private const int MAX_LADDER = 5;

	private AudioSource audioSource;

	public AudioClip errorClip, purchaseClip;
	public AudioClip ladderAdd, ladderRemove;
	public AudioClip armorAdd, armorRemove;
	public AudioClip engineAdd, engineRemove;

	public GameObject offerCoinsDialog;
	public GameObject levelSelectDialog;

	private GameObject playButton;
	private GameObject purchaseWithCoinsButton;

	[FindObject] AdManager adManager;
	
	private void Awake() {
		this.Inject();

		// Cached in Awake because Unity calls OnEnable, which uses these buttons through
		// HighlightPlayButton, before Start.
		playButton = GameObject.Find("Canvas").transform.Find("UIParent/PlayButton").gameObject;

		purchaseWithCoinsButton = GameObject.Find("Canvas").transform.Find("UIParent/Upgrades/PurchaseInfo/PurchaseWithCoins").gameObject;
	}

	/// <summary>
	/// Waits one frame, then clears the selection before setting it, because re-selecting an
	/// already selected object raises no select events.
	/// </summary>
	IEnumerator SelectButtonLater(GameObject button) {
		yield return null;

		EventSystem.current.SetSelectedGameObject(null);
		EventSystem.current.SetSelectedGameObject(button);
	}
	
	public void HighlightPlayButton() {
		// Only tvOS moves focus. When the play button is hidden because the displayed choppa is
		// locked, focus goes to the buy-with-coins button instead.
		if (Application.platform == RuntimePlatform.tvOS) {
			if (!playButton.activeSelf) {
				StartCoroutine(SelectButtonLater(purchaseWithCoinsButton));
			} else {
				StartCoroutine(SelectButtonLater(playButton));
			}
		}
	}

	/// <summary>
	/// OfferCoinsDialog keeps these in static fields, so whichever screen called this last owns
	/// them; SelectLevelDialog overwrites them the same way.
	/// </summary>
	public void OnGainUIFoxus() {
		OfferCoinsDialog.buttonsToBeDisabled = dialogOwnButtons;
		OfferCoinsDialog.callback = HighlightPlayButton;
	}

	private void OnEnable() {
		OnGainUIFoxus();
		HighlightPlayButton();
	}

	void Start() {
		LanguageInitializer.Init();
		GlobalPlayerState gps = GlobalPlayerState.Instance;
		// DisplayedChoppa must be set before UpdateChopperList, which looks up its index.
		DisplayedChoppa = gps.SelectedChoppa;
		UpdateChopperList(gps);

		MusicPlayer.Instance.StartMenuMusic();
		
		audioSource = gameObject.AddComponent<AudioSource>();
		AudioMixer motorMixer = Resources.Load("Main") as AudioMixer;
		audioSource.outputAudioMixerGroup = motorMixer.FindMatchingGroups ("Default")[0];

		Analytics.CustomEvent("selectChoppaScreen", new Dictionary<string, object>());

		offerCoinsDialog.SetActive(false);
		levelSelectDialog.SetActive(false);

		adManager.ShowInterstitialIfNeeded();
	}
	
	/// <summary>
	/// The exact type comparison lets subclasses of SantaSledChoppa through; every other type is
	/// kept.
	/// </summary>
	private static bool IsNotLockedSantaSled(Choppa choppa) {
		if (choppa.GetType() == typeof(SantaSledChoppa)) {
			return choppa.Unlocked;
		} else {
			return true;
		}
	}

	/// <summary>
	/// Keeps catalogue order, and an owned choppa with the same Id replaces the catalogue entry.
	/// For example, a catalogue of Basic, Military and Ufo with Military owned gives catalogue
	/// Basic, owned Military and catalogue Ufo. If several owned entries share an Id, the last one
	/// wins.
	/// </summary>
	public void UpdateChopperList(GlobalPlayerState gps) {
		Choppas = new Choppa[GlobalPlayerState.ALL_CHOPPAS.Length];
		
		for(int i = 0; i < GlobalPlayerState.ALL_CHOPPAS.Length; i++) {
			Choppa ch = GlobalPlayerState.ALL_CHOPPAS[i];
			
			for(int j = 0; j < gps.Choppas.Count; j++) {
				Choppa playerChoppa = gps.Choppas[j];
				if (playerChoppa.Id == ch.Id) {
					Log.Debug("substituting player choppa");
					ch = playerChoppa;
				}
			}
			
			Choppas[i] = ch;
		}
		
		DisableByDateRange ddr = GetComponentInChildren<DisableByDateRange>();
		// With no DisableByDateRange in the children, the filter runs as if the range were
		// inactive.
		if (ddr == null || !ddr.IsDateRangeActive()) {
			// Outside the active date range, a locked Santa sled is dropped from the list.
			Choppas = Array.FindAll(Choppas, IsNotLockedSantaSled);
		}
		index = Array.FindIndex(Choppas, c => c.Id == DisplayedChoppa.Id);
	}

	public void SpawnPlayer() {
		FindObjectOfType<PlayerSpawn>().SpawnPlayer(DisplayedChoppa);
	}

	/// <summary>
	/// Wraps around: with three choppas, index 2 goes to 0.
	/// </summary>
	public void NextChoppa() {
		if (index < Choppas.Length - 1) {
			++index;
		} else {
			index = 0;
		}

		DisplayedChoppa = Choppas[index];
		SpawnPlayer();
		ActivateChoppa();
	
		// The coin doubler button is disabled for a choppa that already has the doubler.
		if (DisplayedChoppa.CoinDoubler == true) {
			coinDoublerDialogButton.GetComponent<CoinDoublerDialogButton>().DisableCoinDoublerButton();
		} else {
            coinDoublerDialogButton.GetComponent<CoinDoublerDialogButton>().EnableCoinDoublerButton();
		}
	}

	/// <summary>
	/// Wraps around: index 0 goes to the last entry.
	/// </summary>
	public void PreviousChoppa() {
		if (index > 0) {
			--index;
		} else {
			index = Choppas.Length - 1;
		}

		DisplayedChoppa = Choppas[index];
		SpawnPlayer();
		ActivateChoppa();
		
		if (DisplayedChoppa.CoinDoubler == true) {
			coinDoublerDialogButton.GetComponent<CoinDoublerDialogButton>().DisableCoinDoublerButton();
		} else {
			coinDoublerDialogButton.GetComponent<CoinDoublerDialogButton>().EnableCoinDoublerButton();
		}
	}

	//unclear naming
	public void ActivateChoppa() {
		// A locked choppa can still be displayed, but it is neither selected nor saved, and the
		// play button is hidden for it.
		if (DisplayedChoppa.Unlocked) {
			GlobalPlayerState.Instance.SelectedChoppa = DisplayedChoppa;
			GlobalPlayerState.Save();

			CheckForChopperAchievements(DisplayedChoppa);
			CheckForMaxedOutBaby();

			playButton.SetActive(true);
		} else {
			playButton.SetActive(false);
		}
	}

	public void UnlockChoppa() {
		Log.Debug("unlock");
	}

	public void LevelSelect() {
		levelSelectDialog.SetActive(true);
	}
	
	/// <summary>
	/// Turns off every active button, stores the level name, starts the transition to the loading
	/// screen and resets the level number to 1.
	/// </summary>
	public void Fly(string levelName) {
        MusicPlayer.Instance.StopMusic();
		
		Button[] buttons = (Button[]) FindObjectsOfType(typeof(Button));

		foreach(Button butt in buttons) {
			butt.interactable = false;
		}

		loadedLevel = levelName;

		SceneTransition sceneTrans = FindObjectOfType<SceneTransition>();
		sceneTrans.initialize("loadingscreen");

		LevelConfig.levelNumber = 1;
	}

	public void MainMenu() {
		Application.LoadLevel("menutest");
	}

	/// <summary>
	/// The saved selection, which is not DisplayedChoppa when a locked choppa is being shown.
	/// </summary>
	public Choppa Choppa {
		get {
			return GlobalPlayerState.Instance.SelectedChoppa;
		}
	}

	/// <summary>
	/// Returns current unchanged at the cap or when coins are short. Levels below unlocked were
	/// already paid for, so they come back for free. For example, current 1 with unlocked 3 gives 2
	/// at no cost, while current 2 with unlocked 2 buys level 3 and raises unlocked to 3 through
	/// the ref.
	/// </summary>
	private int Add(string upgradeName, int current, ref int unlocked, int max) {
		if (current >= max) {
			return current;
		}

		if (current >= unlocked) {
			int upgradeCost = GetUpgradeCost(current);

			if (GlobalPlayerState.Instance.coins >= upgradeCost) {
				SubtractCoins(upgradeCost);

				unlocked = unlocked + 1;
				++current;
				audioSource.PlayOneShot(purchaseClip);
			
				Analytics.CustomEvent("buyUpgrade", new Dictionary<string, object> { {"upgrade", upgradeName}, {"level", current}, {"cost", upgradeCost} });
			} else {
				NotEnoughDough();
			}
		} else {
			++current;
		}

		return current;
	}
	
	/// <summary>
	/// Uses the displayed choppa's ratio: current 2 with a ratio of 1.2 gives 3 * 5 * 1.2 = 18
	/// coins.
	/// </summary>
	public int GetUpgradeCost(int current) {
		return Mathf.RoundToInt((current + 1) * 5 * DisplayedChoppa.GetUpgradeRatio());
	}

	/// <summary>
	/// Also refreshes the coin text, which is why OnResetProgress calls this with 0.
	/// </summary>
	private static void SubtractCoins(int cost) {
		GlobalPlayerState.Instance.SpendCoins(cost);
		FindObjectOfType<CoinTextUpdater>().UpdateCoinText();
	}

	private void NotEnoughDough() {
		FindObjectOfType<CoinTextUpdater>().FlashRed();
		audioSource.PlayOneShot(errorClip);

		// The coin offer dialog opens only if a rewarded video is ready and the store reward
		// cooldown, reset in GiveCoinsForAd, has run out.
		if (adManager.IsRewardedVideoAvailable() && Timers.GetRemaining(Timer.STORE_COIN_REWARD_COOLDOWN) <= 0)
			StartCoroutine(OpenOfferCoinsDialog());
	}

	private IEnumerator OpenOfferCoinsDialog() {
		yield return new WaitForSeconds(0.5f);
		offerCoinsDialog.SetActive(true);
	}
	
	/// <summary>
	/// Never goes below 0. The unlocked counter is untouched, so raising the stat again up to that
	/// level costs nothing.
	/// </summary>
	private int Subtract(int current) {
		if (current > 0)
			--current;

		return current;
	}

	private void PostAdd() {
		CheckForMaxedOutBaby();
	}

	/// <summary>
	/// Compares against the GlobalPlayerState maxima, not this class's MAX_ constants.
	/// </summary>
	private void CheckForMaxedOutBaby() {
		Choppa choppa = DisplayedChoppa;
		if (choppa.Armor == GlobalPlayerState.MAX_ARMOR &&
		    choppa.Power == GlobalPlayerState.MAX_POWER &&
		    choppa.Ladder == GlobalPlayerState.MAX_LADDER) {
			AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.MAXED_OUT_BABY);
		}
	}

	public void AddEngine() {
		int unlockedPower = Choppa.UnlockedPower;
		int newPower = Add("power", Choppa.Power, ref unlockedPower, MAX_POWER);

		// Only a changed value is stored and saved; a failed or capped purchase leaves everything
		// as it was.
		if (newPower != Choppa.Power) {
			audioSource.PlayOneShot(engineAdd);
			Choppa.Power = newPower;
			Choppa.UnlockedPower = unlockedPower;
			GlobalPlayerState.Save();

			PostAdd();
		}
	}

	public void SubtractEngine() {
		int newPower = Subtract(Choppa.Power);

		if (newPower != Choppa.Power) {
			Choppa.Power = newPower;
			audioSource.PlayOneShot(engineRemove);
			GlobalPlayerState.Save();
		}
	}

	public void AddArmor() {
		int unlockedArmor = Choppa.UnlockedArmor;
		int newArmor = Add("armor", Choppa.Armor, ref unlockedArmor, MAX_ARMOR);

		if (newArmor != Choppa.Armor) {
			audioSource.PlayOneShot(armorAdd);
			Choppa.Armor = newArmor;
			Choppa.UnlockedArmor = unlockedArmor;
			GlobalPlayerState.Save();

			PostAdd();
		}
	}

	public void SubtractArmor() {
		int newArmor = Subtract(Choppa.Armor);

		if (newArmor != Choppa.Armor) {
			Choppa.Armor = newArmor;
			audioSource.PlayOneShot(armorRemove);
			GlobalPlayerState.Save();
		}
	}

	public void AddLadder() {
		int unlockedLadder = Choppa.UnlockedLadder;
		int newLadder = Add("ladder", Choppa.Ladder, ref unlockedLadder, MAX_LADDER);
		if (newLadder != Choppa.Ladder) {
			Choppa.Ladder = newLadder;
			Choppa.UnlockedLadder = unlockedLadder;
			audioSource.PlayOneShot(ladderAdd);
			// The preview is respawned after a ladder change.
			SpawnPlayer();
			GlobalPlayerState.Save();
			
			PostAdd();
		}
	}

	public void SubtractLadder() {
		int newLadder = Subtract(Choppa.Ladder);
		if (newLadder != Choppa.Ladder) {
			audioSource.PlayOneShot(ladderRemove);
			Choppa.Ladder = newLadder;
			SpawnPlayer();
			GlobalPlayerState.Save();
		}
	}

    internal void CoinsWithAd()
    {
		// In the editor the reward is granted without showing an ad; elsewhere nothing happens
		// unless a rewarded video is ready.
		if (Application.isEditor) {
			GiveCoinsForAd(true);
			return;
		}

		AdManager ad = FindObjectOfType<AdManager>();
		if (ad != null && ad.IsRewardedVideoAvailable()) {
			ad.ShowRewardedVideo(GiveCoinsForAd);
		}
    }

	public void GiveCoinsForAd(bool adFinished) {
		if (adFinished) {
			// Grants 20 coins only for a finished ad, then resets the cooldown that NotEnoughDough
			// checks.
			GlobalPlayerState.Instance.GiveCoins(20);
			GlobalPlayerState.Save();
			FindObjectOfType<CoinTextUpdater>().UpdateCoinText();

			Analytics.CustomEvent("watchCoinAd", new Dictionary<string, object>());
			Analytics.CustomEvent(AnalyticsEvents.WATCH_AD, new Dictionary<string, object>());

			Timers.ResetTimer(Timer.STORE_COIN_REWARD_COOLDOWN);

			CoinsWithAddButton coinButton = FindObjectOfType<CoinsWithAddButton>();
			if (coinButton != null) {
				coinButton.PlayCoinEffect();
			}
		}
	}

	/// <summary>
	/// Stored because the ad reports back with only a bool, and DiscountDesertWithAd still has to
	/// run this callback.
	/// </summary>
	private System.Action desertWithAdCallback;

	public void DesertWithAd(System.Action desertWithAdCallback) {
		this.desertWithAdCallback = desertWithAdCallback;

		if (Application.isEditor) {
			DiscountDesertWithAd(true);
			return;
		}

		AdManager ad = FindObjectOfType<AdManager>();
		if (ad != null && ad.IsRewardedVideoAvailable()) {
			ad.ShowRewardedVideo(DiscountDesertWithAd);
		}
	}

	public void DiscountDesertWithAd(bool adFinished) {
		if (adFinished) {
			// SelectLevelDialog.UnlockDesert buys directly once DesertCost is below the base cost,
			// so this discount changes its next path.
			GlobalPlayerState.Instance.DesertCost = GlobalPlayerState.DISCOUNTED_DESERT_COST;
			GlobalPlayerState.Save();

			Analytics.CustomEvent("watchDiscountAd", new Dictionary<string, object>());
			Analytics.CustomEvent(AnalyticsEvents.WATCH_AD, new Dictionary<string, object>());
			
			desertWithAdCallback.Invoke();
		}
	}

	public void PurchaseDesert(Action callback) {
		GlobalPlayerState playerState = GlobalPlayerState.Instance;

		if (playerState.GetUnlockedLevels().Contains(LevelConfig.Level.DESERT)) {
			Debug.LogWarning("Desert already purchased");
			return;
		}

		// The callback runs only after a successful purchase; an already owned desert or too few
		// coins return without it.
		if (playerState.coins < playerState.DesertCost) {
			NotEnoughDough();
			return;
		}

		SubtractCoins(playerState.DesertCost);
		playerState.GetUnlockedLevels().Add(LevelConfig.Level.DESERT);

		GlobalPlayerState.Save();

		Analytics.CustomEvent("buyDesertLevelCoins", new Dictionary<string, object> { { "cost", playerState.DesertCost } });

		callback();
	}

	public void PurchaseChoppa() {
		GlobalPlayerState playerState = GlobalPlayerState.Instance;

		if (DisplayedChoppa.Unlocked) {
			Debug.LogWarning("Choppa already purchased");
			return;
		}

		if (playerState.coins < DisplayedChoppa.Cost) {
			NotEnoughDough();
			return;
		}

		SubtractCoins(DisplayedChoppa.Cost);

		SetAsPurchased(DisplayedChoppa);

		Analytics.CustomEvent("buyChoppaCoins", new Dictionary<string, object> { { "choppaName", DisplayedChoppa.Name }, { "cost", DisplayedChoppa.Cost }});
	}

	public void SetAsPurchased(Choppa choppa) {
		GlobalPlayerState playerState = GlobalPlayerState.Instance;
		// A fresh instance of the same runtime type is created through its parameterless
		// constructor, so the catalogue entry itself stays locked.
		Choppa newPlayerChoppa = (Choppa) Activator.CreateInstance(choppa.GetType());
		newPlayerChoppa.Unlocked = true;
		
		playerState.Choppas.Add(newPlayerChoppa);
		playerState.SelectedChoppa = newPlayerChoppa;
		
		GlobalPlayerState.Save();
		DisplayedChoppa = newPlayerChoppa;
		// Rebuilding the list puts the new owned instance in place of the catalogue entry and
		// recomputes index.
		UpdateChopperList(playerState);
		OnChoppaPurchase(newPlayerChoppa);
	}

	public void PurchaseAsIAP() {
		DisplayedChoppa.PurchaseAsIAP();
	}

	internal void OnChoppaPurchase(Choppa newPlayerChoppa)
	{
		audioSource.PlayOneShot(purchaseClip);
		AchievementUtil.TriggerAchievement(AchievementUtil.AchievementEnum.GET_TO_DA_CHOPPA);
		CheckForChopperAchievements(newPlayerChoppa);

		if (newPlayerChoppa.Unlocked)
		{
			playButton.SetActive(true);
		}
		else
		{
			playButton.SetActive(false);
		}
	}

	/// <summary>
	/// Matches exact types, one achievement each; a type not listed triggers none. ActivateChoppa
	/// also calls this, so selecting an owned choppa triggers it again.
	/// </summary>
	private static void CheckForChopperAchievements(Choppa newPlayerChoppa)
	{
		Type choppaType = newPlayerChoppa.GetType();
		if (choppaType.Equals (typeof(BasicChoppa))) {
			AchievementUtil.TriggerAchievement (AchievementUtil.AchievementEnum.UPGRADED_RESCUE_GEAR);
		} else if (choppaType.Equals (typeof(ImaginaryChoppa))) {
			AchievementUtil.TriggerAchievement (AchievementUtil.AchievementEnum.ROSES_ARE_RED_FALCON_IS_BLUE);
		} else if (choppaType.Equals (typeof(MilitaryChoppa))) {
			AchievementUtil.TriggerAchievement (AchievementUtil.AchievementEnum.BLACK_RESCUE_OPS);
		} else if (choppaType.Equals (typeof(RedCamoMilitaryChoppa))) {
			AchievementUtil.TriggerAchievement (AchievementUtil.AchievementEnum.RED_RESCUE_OPS);
		} else if (choppaType.Equals (typeof(GoldenBoyChoppa))) {
			AchievementUtil.TriggerAchievement (AchievementUtil.AchievementEnum.LOOK_HOW_SHINY_IT_IS);
		} else if (choppaType.Equals (typeof(CargoChoppa))) {
			AchievementUtil.TriggerAchievement (AchievementUtil.AchievementEnum.HEAVY_LIFTING);
		} else if (choppaType.Equals (typeof(UfoChoppa))) {
			AchievementUtil.TriggerAchievement (AchievementUtil.AchievementEnum.PLAUSIBLE_DENIABILITY);
		} else if (choppaType.Equals (typeof(CargoDesertChoppa))) {
			AchievementUtil.TriggerAchievement (AchievementUtil.AchievementEnum.HEAVY_LIFTING_IN_SAHARA);
		} else if (choppaType.Equals (typeof(BalloonChoppa))) {
			AchievementUtil.TriggerAchievement (AchievementUtil.AchievementEnum.HOT_AIR_HOT_RESCUE);
		} else if (choppaType.Equals (typeof(SantaSledChoppa))) {
			AchievementUtil.TriggerAchievement (AchievementUtil.AchievementEnum.COMING_TO_TOWN);
		} else if (choppaType.Equals (typeof(SteamChoppa))) {
			AchievementUtil.TriggerAchievement (AchievementUtil.AchievementEnum.HANDSOME_MAN);
		} else if (choppaType.Equals (typeof(OriginalChoppa))) {
			AchievementUtil.TriggerAchievement (AchievementUtil.AchievementEnum.VINTAGE_RIDE);
		} else if (choppaType.Equals (typeof(RudimentaryChoppa))) {
			AchievementUtil.TriggerAchievement (AchievementUtil.AchievementEnum.UGH);
		} else if (choppaType.Equals (typeof(FullUfoChoppa))) {
			AchievementUtil.TriggerAchievement (AchievementUtil.AchievementEnum.FULL_UFO);
		} else if (choppaType.Equals (typeof(VacuumChoppa))) {
			AchievementUtil.TriggerAchievement (AchievementUtil.AchievementEnum.VACUUM_CHOPPA);
		}
	}

	/// <summary>
	/// Rebuilds the list around the restored state, refreshes the coin text, rebuilds again, then
	/// shows the choppa at the recomputed index.
	/// </summary>
	public void OnResetProgress()
	{
		UpdateChopperList(GlobalPlayerState.Instance);
		SubtractCoins(0);

		UpdateChopperList(GlobalPlayerState.Instance);
		DisplayedChoppa = Choppas[index];
	}

	public string DesertLevelCost {
		get {
			return GlobalPlayerState.Instance.DesertCost.ToString();
		}
	}

	void Update() {
		if (Input.GetKeyDown(KeyCode.Escape)) {
			CoinDoubler coinDoubler = FindObjectOfType<CoinDoubler>();
			LevelUnlockDiscountOfferDialog unlockDialog = FindObjectOfType<LevelUnlockDiscountOfferDialog>();

			// Checks in fixed order: coin offer, unlock discount, level select, coin doubler, then
			// the main menu, acting on only the first match.
			if (offerCoinsDialog.activeSelf) {
				offerCoinsDialog.GetComponent<OfferCoinsDialog>().CloseDialog();
			} else if (unlockDialog != null && unlockDialog.gameObject.activeSelf) {
				unlockDialog.CloseDialog();
			} else if (levelSelectDialog.activeSelf) {
				levelSelectDialog.GetComponent<SelectLevelDialog>().CloseDialog();
			} else if (coinDoubler != null && coinDoubler.dialog.activeSelf) {
				coinDoubler.dialog.SetActive(false);
			} else {
				MainMenu();
			}
		}
	}
}

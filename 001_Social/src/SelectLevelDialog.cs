/*
 * Runs the level-select dialog over the choppa screen. While it is open, the listed background
 * buttons are made non-interactable; on close they are restored and focus returns to SelectChoppa.
 * Flying goes through SelectChoppa.Fly with a scene name.
 */
using System.Collections;
using CydeVik.Injection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectLevelDialog : MonoBehaviour {
	private SelectChoppa selectChoppa;
	private AudioSource purchaseSound;
	
	public GameObject videoOfferDialog;
	public GameObject desertLockedDialog;
	public GameObject desertUnlockedDialog;
	
	
	public Button[] buttonsToBeDisabled;
	public Button[] dialogOwnButtons;
	
	private GameObject playButton;

	private void Awake() {
		// Found in Awake because OnEnable, which runs before Start, highlights it.
		playButton = transform.Find("Dialogs/OilRigDialog/PlayButton").gameObject;
	}

	void Start () {
		selectChoppa = FindObjectOfType<SelectChoppa>();
		purchaseSound = GetComponent<AudioSource>();

		// When the desert is owned, the locked panel is swapped for the unlocked one; otherwise
		// the panels keep their scene setup.
		if(GlobalPlayerState.Instance.GetUnlockedLevels().Contains(LevelConfig.Level.DESERT)) {
			desertUnlockedDialog.SetActive(true);
			desertLockedDialog.SetActive(false);
		}
	}
	
	IEnumerator SelectButtonLater(GameObject button) {
		yield return null;
		
		EventSystem.current.SetSelectedGameObject(null);
		EventSystem.current.SetSelectedGameObject(button);
	}
	
	public void OnGainUIFoxus() {
		OfferCoinsDialog.buttonsToBeDisabled = dialogOwnButtons;
		OfferCoinsDialog.callback = HighlightPlayButton;
	}
	
	public void HighlightPlayButton() {
		// Focus only moves on controller platforms.
		if (PlatformUtil.IsControllerPlatform()) {
			StartCoroutine(SelectButtonLater(playButton));
		}
	}
	
	private void OnEnable() {
		foreach(Button button in buttonsToBeDisabled) {
			button.interactable = false;
		}
		
		OnGainUIFoxus();
		HighlightPlayButton();
	}
	
	private void OnDisable() {
		foreach(Button button in buttonsToBeDisabled) {
			button.interactable = true;
		}

		selectChoppa.HighlightPlayButton();
	}

	public void CloseDialog() {
		gameObject.SetActive(false);
	}

	public void FlyOilRig() {
		selectChoppa.Fly("testscene");
	}

	public void FlyDesert() {
		selectChoppa.Fly("desert");
	}

	public void FlySurvival() {
		selectChoppa.Fly("survival");
	}

	public void UnlockDesert() {
		// Buys directly only once an ad discount has lowered the cost below the base cost;
		// otherwise the video offer opens. PurchaseSuccessful runs only if the purchase succeeds.
		if(GlobalPlayerState.Instance.DesertCost < GlobalPlayerState.BASE_DESERT_COST) {
			selectChoppa.PurchaseDesert(PurchaseSuccessful);
		} else {
			videoOfferDialog.SetActive(true);
		}
	}

	public void DiscountSuccessful() {
		OnGainUIFoxus();
		purchaseSound.Play();
	}

	public void PurchaseSuccessful() {
		OnGainUIFoxus();
		purchaseSound.Play();
		desertLockedDialog.SetActive(false);
		desertUnlockedDialog.SetActive(true);
	}
}

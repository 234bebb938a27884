/*
 * Sizes a UI bar's width from the player's damage velocity and recomputes it whenever the choppa
 * shown by SelectChoppa changes. Start caches the RectTransform and the selector, Update polls for
 * a new choppa, and InitValues reads the current player through GetProperValue.
 */
using UnityEngine;

public class ArmorStatsBar : MonoBehaviour {

	private RectTransform rt;
	private Choppa displayedChoppa;

	private SelectChoppa selectChoppa;

	// Use this for initialization
	void Start () {
		rt = GetComponent<RectTransform>();
		selectChoppa = FindObjectOfType<SelectChoppa>();
		displayedChoppa = selectChoppa.DisplayedChoppa;

		InitValues();
	}

	void InitValues() {
		float velo = GetProperValue();
		// The clamp keeps the width between 22.5 and 90 units. A velocity of 4 gives 36, and a
		// velocity of 0 (no player found) still gives the 22.5 minimum.
		float clampedVelocity = Mathf.Clamp(velo, 2.5f, 10f);
		float velocityToSizeRatio = 9f;
		float correctSize = clampedVelocity * velocityToSizeRatio;
		rt.sizeDelta = new Vector2(correctSize, rt.sizeDelta.y);
	}

	void Update () {

		if(displayedChoppa!=selectChoppa.DisplayedChoppa) {
			displayedChoppa=selectChoppa.DisplayedChoppa;
			InitValues();
		}
	}

	public float GetProperValue() { 

		GameObject pl = FindPlayer();

		if(pl == null)
		{
			return 0;
		}

		float velo;

		PlayerLogic p = pl.GetComponent<PlayerLogic>();
		if(p.visualDamageVelocity > 0) {
			velo = p.visualDamageVelocity;
		} else {
			velo = p.chopperDamageVelocity;
		}

		return velo;
	}

	protected GameObject FindPlayer(){

		PlayerLogic pl = FindObjectOfType<PlayerLogic>();

		if(pl)
			return pl.gameObject;

		return null;

	}
}

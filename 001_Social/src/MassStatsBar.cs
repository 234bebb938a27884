/*
 * Sizes a UI bar's width from the player's Rigidbody2D mass and recomputes it whenever
 * SelectChoppa's displayed choppa changes.
 */
using UnityEngine;

public class MassStatsBar : MonoBehaviour {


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
		float massPower = GetProperValue();
		float clampedMass = Mathf.Clamp(massPower, 0, 10000f);
		// Mass is clamped to 0–10000 and scaled so that 10000 maps to about 69 units; a mass of
		// 5000 gives about 34.6.
		float massPowerToSizeRatio = 0.0069230767f;
		float correctSize = clampedMass * massPowerToSizeRatio;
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

		// Only the root Rigidbody2D is read, whereas SimpleChoppaControls sums the masses of all
		// child bodies.
		return pl.GetComponent<Rigidbody2D>().mass;
	}

	protected GameObject FindPlayer(){

		PlayerLogic pl = FindObjectOfType<PlayerLogic>();

		if(pl)
			return pl.gameObject;

		return null;

	}
}

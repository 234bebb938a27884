/*
 * Sizes a UI bar's width from the player's engine power and recomputes it whenever SelectChoppa
 * shows a different choppa. Update polls for that change, and InitValues reads the value through
 * GetProperValue.
 */
using UnityEngine;

public class EngineStatsBar : MonoBehaviour {
	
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
		float power = GetProperValue();
		// Power is clamped to 0–5 and scaled by 18, so widths range from 0 to 90; a power of 3
		// gives 54.
		float clampedPower = Mathf.Clamp(power, 0, 5f);
		float powerToSizeRatio = 18f;
		float correctSize = clampedPower * powerToSizeRatio;
		rt.sizeDelta = new Vector2(correctSize, rt.sizeDelta.y);
	}
	
	void Update () {
		if (displayedChoppa!=selectChoppa.DisplayedChoppa) {
			displayedChoppa=selectChoppa.DisplayedChoppa;
			InitValues();
		}
	}
	
	public float GetProperValue() {  
		
		GameObject pl = FindPlayer();

		// With no PlayerLogic in the scene, the bar shrinks to zero width.
		if(pl == null)
		{
			return 0;
		}

		SimpleChoppaControls s = pl.GetComponent<SimpleChoppaControls>();
		return s.baseEnginePower + s.enginerPowerRatio;
	}
	
	protected GameObject FindPlayer(){   
		PlayerLogic pl = FindObjectOfType<PlayerLogic>();       
		if(pl)
			return pl.gameObject;       
		return null;
	}
}

/*
 * Sets the catalogue values for the full-time UFO: cost 1000, no rank needed, upgrade ratio 4, and
 * a HasAction override that returns true.
 */
using UnityEngine;


[System.Serializable]
public class FullUfoChoppa : Choppa {
	public FullUfoChoppa() {
		Id = "fullufo";
		Name = "FULL-TIME UFO";
		Cost = 1000;
		MinRank = 0;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = true;
	}
	
	public override float GetUpgradeRatio ()
	{
		return 4f;
	}

	public override bool HasAction ()
	{
		return true;
	}
}

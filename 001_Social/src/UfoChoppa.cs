/*
 * Sets the catalogue values for the UFO: cost 1000, no rank needed, EMP-vulnerable, upgrade ratio
 * 4.
 */
using UnityEngine;


[System.Serializable]
public class UfoChoppa : Choppa {
	public UfoChoppa() {
		Id = "ufo";
		Name = "WILY UFO";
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
}

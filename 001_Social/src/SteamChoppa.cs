/*
 * Sets the catalogue values for the steam vehicle: cost 300, rank 5, EMP-vulnerable, upgrade ratio
 * 1.
 */
using UnityEngine;


[System.Serializable]
public class SteamChoppa : Choppa {
	public SteamChoppa() {
		Id = "steam";
		Name = "STEAMPOWERED";
		Cost = 300;
		MinRank = 5;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = true;
	}
	
	public override float GetUpgradeRatio ()
	{
		return 1.0f;
	}
}

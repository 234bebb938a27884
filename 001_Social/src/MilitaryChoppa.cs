/*
 * Sets the catalogue values for the military vehicle: cost 1000, rank 5, EMP-vulnerable, upgrade
 * ratio 3.
 */
using UnityEngine;


[System.Serializable]
public class MilitaryChoppa : Choppa {
	public MilitaryChoppa() {
		Id = "military";
		Name = "AK-84 APALACHEE";
		Cost = 1000;
		MinRank = 5;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = true;
	}
	
	public override float GetUpgradeRatio ()
	{
		return 3f;
	}
}

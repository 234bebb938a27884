/*
 * Sets the catalogue values for Santa's sled: cost 1000, rank 5, EMP-vulnerable, upgrade ratio 2.
 */
using UnityEngine;


[System.Serializable]
public class SantaSledChoppa : Choppa {
	public SantaSledChoppa() {
		Id = "santasled";
		Name = "SANTA'S SLED";
		Cost = 1000;
		MinRank = 5;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = true;
	}
	
	public override float GetUpgradeRatio ()
	{
		return 2f;
	}
}

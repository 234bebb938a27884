/*
 * Sets the catalogue values for the prehistoric vehicle: cost 1000, rank 5, not EMP-vulnerable,
 * upgrade ratio 2.
 */
using UnityEngine;


[System.Serializable]
public class RudimentaryChoppa : Choppa {
	public RudimentaryChoppa() {
		Id = "rudimentary";
		Name = "PREHISTORIC";
		Cost = 1000;
		MinRank = 5;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = false;
	}
	
	public override float GetUpgradeRatio ()
	{
		return 2f;
	}
}

/*
 * Sets the catalogue values for the vacuum vehicle: cost 1000, no rank needed, EMP-vulnerable,
 * upgrade ratio 4.
 */
using UnityEngine;


[System.Serializable]
public class VacuumChoppa : Choppa {
	public VacuumChoppa() {
		Id = "vacuum";
		Name = "VACUUM CHOPPA";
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

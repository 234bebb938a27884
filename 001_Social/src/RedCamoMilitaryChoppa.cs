/*
 * Sets the catalogue values for the red camo military variant: cost 1500, rank 5, EMP-vulnerable,
 * upgrade ratio 3.
 */
using UnityEngine;


[System.Serializable]
public class RedCamoMilitaryChoppa : Choppa {
	public RedCamoMilitaryChoppa() {
		Id = "redcamomilitary";
		Name = "AK-84 RED CAMO";
		Cost = 1500;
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

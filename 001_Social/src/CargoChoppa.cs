/*
 * Sets the catalogue values for the cargo vehicle: cost 600, rank 10, EMP-vulnerable, upgrade
 * ratio 3.
 */
using UnityEngine;


[System.Serializable]
public class CargoChoppa : Choppa {
	public CargoChoppa() {
		Id = "cargo";
		Name = "VH-84 CHINE";
		Cost = 600;
		MinRank = 10;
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

/*
 * Sets the catalogue values for the desert cargo variant: the same rank 10 and ratio 3 as the
 * plain cargo vehicle, but cost 1500.
 */
using UnityEngine;


[System.Serializable]
public class CargoDesertChoppa : Choppa {
	public CargoDesertChoppa() {
		Id = "desertcamocargo";
		Name = "VH-84 DESERT";
		Cost = 1500;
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

/*
 * Sets the catalogue values for the golden vehicle: the highest cost here at 10000, rank 5, coin
 * doubler, ratio 4.
 */
using UnityEngine;


[System.Serializable]
public class GoldenBoyChoppa : Choppa {
	public GoldenBoyChoppa() {
		Id = "goldenboy";
		Name = "GOLDEN BOY";
		Cost = 10000;
		MinRank = 5;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = true;
		EMPVulnerable = true;
	}
	
	public override float GetUpgradeRatio ()
	{
		return 4;
	}
}

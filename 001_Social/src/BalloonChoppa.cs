/*
 * Sets the catalogue values for the hot air balloon: cost 2000, rank 5, not EMP-vulnerable,
 * upgrade ratio 2.
 */
using UnityEngine;


[System.Serializable]
public class BalloonChoppa : Choppa {
	public BalloonChoppa() {
		Id = "balloon";
		Name = "HOT AIR BALLOON";
		Cost = 2000;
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

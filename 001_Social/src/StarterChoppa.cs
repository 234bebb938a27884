/*
 * Sets the catalogue values for the free starter vehicle, the only one here that is unlocked and
 * the default choice from construction.
 */
using UnityEngine;


[System.Serializable]
public class StarterChoppa : Choppa {
	public StarterChoppa() {
		Id = "starter";
		Name = "STARTER";
		Cost = 0;
		MinRank = 0;
		DefaultChoice = true;
		Unlocked = true;
		CoinDoubler = false;
		EMPVulnerable = true;
	}
	
	public override float GetUpgradeRatio ()
	{
		return 1.0f;
	}
}

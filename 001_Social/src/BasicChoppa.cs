/*
 * Sets the catalogue values for the rescue vehicle: cost 300, no rank needed, EMP-vulnerable, and
 * the base class upgrade ratio.
 */
using UnityEngine;


[System.Serializable]
public class BasicChoppa : Choppa {
	public BasicChoppa() {
		Id = "basic";
		Name = "RESCUE";
		Cost = 300;
		MinRank = 0;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = true;
	}
}

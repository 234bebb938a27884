/*
 * Sets the catalogue values for the blue falcon: cost 300, no rank needed, and the base class
 * upgrade ratio.
 */
using UnityEngine;


[System.Serializable]
public class ImaginaryChoppa : Choppa {
	public ImaginaryChoppa() {
		Id = "imaginary";
		Name = "BLUE FALCON";
		Cost = 300;
		MinRank = 0;
		DefaultChoice = false;
		Unlocked = false;
		CoinDoubler = false;
		EMPVulnerable = true;
	}
}

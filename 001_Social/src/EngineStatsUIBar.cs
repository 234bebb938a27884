/*
 * Rates the player's engine power, the sum of baseEnginePower and enginerPowerRatio, as 0 to 3 lit
 * bar segments.
 */
using UnityEngine;

public class EngineStatsUIBar : StatsUIBar {
    public override int GetProperValue() {
        var choppa = FindPlayer();

        if(choppa == null) {
            return 0;
        }
        var control = choppa.GetComponent<SimpleChoppaControls>();
        var power = control.baseEnginePower + control.enginerPowerRatio;

        // Example: 1.5 plus 1.0 is 2.5, which gives 2.
        if(power < 2f) {
            return 1;
        }
        else if(power < 4f) {
            return 2;
        }
        else {
            return 3;
        }        
}
}

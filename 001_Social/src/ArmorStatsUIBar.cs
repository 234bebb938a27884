/*
 * Turns the player's chopperDamageVelocity into 0 to 3 lit bar segments, with 0 when no player
 * exists.
 */
using UnityEngine;

public class ArmorStatsUIBar : StatsUIBar {
    public override int GetProperValue() {
        var choppa = FindPlayer();

        if(choppa == null) {
            return 0;
        }
        var armor = choppa.GetComponent<PlayerLogic>().chopperDamageVelocity;

        // Below 2.75 gives 1; 2.75 up to under 4.5 gives 2; 4.5 or more gives 3.
        if(armor < 2.75f) {
            return 1;
        }
        else if(armor > 2.5f && armor < 4.5f) {
            return 2;
        }
        else {
            return 3;
        }
    }

}

/*
 * Rates the player's Rigidbody2D mass as 0 to 3 lit segments, using three fixed inclusive bands.
 */
using UnityEngine;

public class MassStatsUIBar : StatsUIBar {
    public override int GetProperValue() {

        var choppa = FindPlayer();

        if(choppa == null) {
            return 0;
        }
        var mass = choppa.GetComponent<Rigidbody2D>().mass;

        if(mass >= 750f && mass <= 1500f) {
            return 1;
        }
        else if(mass >= 3500f && mass <= 5000f) {
            return 2;
        }
        else if(mass >= 7500f && mass <= 10000f) {
            return 3;
        }

        // Masses outside every band, such as 2000, light no segments, the same as having no
        // player.
        return 0;
    }

}

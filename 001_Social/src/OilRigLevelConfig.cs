/*
 * Oil rig level settings: asset folder, leaderboard key and the general music start, with spawns
 * left unrotated.
 */
using UnityEngine;

public class OilRigLevelConfig : LevelConfig
{
    
    protected override string GetAssetPath()
    {
        return "Oil Rig/";
    }

    protected override void OnStart()
    {
        // Music starts only when a MusicPlayer instance exists.
        if (MusicPlayer.Instance != null)
        {
            MusicPlayer.Instance.StartMusic();
        }
    }

    protected override Quaternion GetSpawnRotation(Vector3 originalPlayerPosition)
    {
        return Quaternion.identity;
    }

    protected override string GetLeaderboardId()
    {
        return "OIL_RIG_LEADERBOARD_ID";
    }
}

/*
 * Supplies the desert level's asset folder, leaderboard key and spawn offset, and fits spawns to
 * the terrain; OnStart must run first, since it finds the DesertLand that both spawn methods read.
 */
using UnityEngine;

/// <summary>
/// Configuration for the desert level.
/// </summary>
public class DesertLevelConfig : LevelConfig
{

    private DesertLand desertLand;
    
    protected override string GetAssetPath()
    {
        return "Desert/";
    }
    
    protected override void OnStart()
    {
        base.OnStart();
        
        desertLand = GameObject.FindObjectOfType<DesertLand>();
        if (MusicPlayer.Instance != null)
        {
            MusicPlayer.Instance.StartDesertMusic();
        }
    }

    protected override Vector3 GetSpawnPosition(Vector3 pos)
    {
        Vector3 originalPos = desertLand.GetPositionAt(pos.x);
        // Lifts y by the surface height at x over the land's own origin: with the land origin at y
        // 2 and the surface at 5, a spawn at y 1 becomes 4.
        return new Vector3(pos.x, pos.y + (originalPos.y - desertLand.transform.position.y), pos.z);
    }

    protected override Quaternion GetSpawnRotation(Vector3 originalPlayerPosition)
    {
        return desertLand.GetRotationAt(originalPlayerPosition);
    }

    protected override string GetLeaderboardId()
    {
        return "DESERT_LEADERBOARD_ID";
    }

    protected override Vector3 GetPlayerSpawnOffset()
    {
        return new Vector3(0,3.5f,0);
    }
}

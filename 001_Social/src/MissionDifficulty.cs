/// <summary>
/// How hard a mission is; every mission is EASY unless it says otherwise.
/// </summary>
public enum MissionDifficulty
{
    EASY
}

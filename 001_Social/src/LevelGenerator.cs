using System.Collections.Generic;
using Random = UnityEngine.Random;

/// <summary>
/// Lays out a level as the characters LevelConfig reads, left to right: the spawn 'S' first, then
/// minLen to maxLen obstacle digits, each a random difficulty from minDifficulty to maxDifficulty,
/// with the nRescuees platforms 'P' among them. The last character is always a platform, so the
/// level ends at the farthest person, and the others sit at random after the first obstacle.
/// Example: "S10P2P".
/// </summary>
public class LevelGenerator
{
    public char[] Generate(int minLen, int maxLen, int nRescuees, int minDifficulty, int maxDifficulty)
    {
        List<char> level = new List<char>();
        level.Add('S');

        // Random.Range with ints excludes the maximum, hence the + 1.
        int length = Random.Range(minLen, maxLen + 1);
        for (int i = 0; i < length; i++)
        {
            level.Add((char)('0' + Random.Range(minDifficulty, maxDifficulty + 1)));
        }

        if (nRescuees > 0)
        {
            level.Add('P');
        }
        for (int i = 1; i < nRescuees; i++)
        {
            // Index 2 is right after the first obstacle; the bound keeps the last 'P' last.
            level.Insert(Random.Range(2, level.Count), 'P');
        }

        return level.ToArray();
    }
}

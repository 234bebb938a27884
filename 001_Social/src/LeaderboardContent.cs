/*
 * Fills a leaderboard list under this transform. It picks a leaderboard id from the scene's
 * LevelConfig level, adds one row from a prefab per call, and can clear every row except the
 * LoadingText child. Survival scores are shown as times, other levels as zero-padded numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeaderboardContent : MonoBehaviour 
{

	public GameObject loadingText;
	public GameObject leaderboardEntryPrefab;
	private LevelConfig levelConfig;

	public Color currentPlayerTextColor;

	private string currentPlayerPersonaName;

	private string leaderboardId;

	void Awake()
	{
		levelConfig = FindObjectOfType<LevelConfig>();
		leaderboardId = GetLeaderboardId();
	}

	private string GetLeaderboardId()
	{

		switch (levelConfig.level)
		{
			case LevelConfig.Level.OIL_RIG:
				return "highscore";
			case LevelConfig.Level.DESERT:
				return "highscore_desert";
			case LevelConfig.Level.SURVIVAL:
				return "survival";
		}

		// Levels without a mapping give an empty id, which SetLeaderboardId can replace.
		return string.Empty;
	}


	void Reset()
	{

		Transform loadingTextChild = null;
		// Walks children from the last index down, so detaching one does not shift the indices
		// still to visit.
		for (int i = transform.childCount - 1; i >= 0; i--)
		{
			Transform child = transform.GetChild(i);

			if (child.name == "LoadingText")
			{
				loadingTextChild = child;
			}
			else
			{
				child.SetParent(null);
				Destroy(child.gameObject);
			}
		}
		loadingTextChild.gameObject.SetActive(true);
	}

	public void SetLeaderboardId(string leaderboardId)
	{
		this.leaderboardId = leaderboardId;
	}

	private void AddLeaderboardEntry(int rank, string name, int score, bool isCurrentPlayer)
	{
		
		GameObject leaderboardEntry = Instantiate(leaderboardEntryPrefab, transform, false);

		Transform rankChild = leaderboardEntry.transform.Find("Rank");
		Transform nameChild = leaderboardEntry.transform.Find("Name");
		Transform scoreChild = leaderboardEntry.transform.Find("Score");

		// D5 pads the rank to five digits, so 42 becomes "00042".
		rankChild.GetComponent<Text>().text = rank.ToString("D5");
		nameChild.GetComponent<Text>().text = ToUpper(name);

        string scoreString;

        if (levelConfig.level == LevelConfig.Level.SURVIVAL)
        {
            // The score is treated as milliseconds and passed on as seconds, so 83500 becomes
            // 83.5.
            scoreString = LevelConfig.GetFormatedTime(score / 1000f);
        }
        else
        {
            // Other levels pad to three digits, so 7 becomes "007".
            scoreString = score.ToString("D3");
        }

		scoreChild.GetComponent<Text>().text = scoreString;

		if (isCurrentPlayer)
		{
			rankChild.GetComponent<Text>().color = currentPlayerTextColor;
			nameChild.GetComponent<Text>().color = currentPlayerTextColor;
			scoreChild.GetComponent<Text>().color = currentPlayerTextColor;
		}
	}

	private string ToUpper(string inputString)
	{
		string outputString = string.Empty;
		// Upper-cases the name one character at a time using the current culture's rules.
		foreach (char c in inputString)
		{
			outputString += System.Char.ToUpper(c);
		}

		return outputString;
	}

}

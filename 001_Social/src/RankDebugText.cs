/*
 * Each frame writes the player's rank, awesomeness, the maximum awesomeness for the next rank and
 * rank progress into the attached Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankDebugText : MonoBehaviour {
	private Text text;

	private void Start() {
		text = GetComponent<Text> ();
	}

	void Update () {
		var currentPlayerState = GlobalPlayerState.Instance;

		text.text = "Rank " + currentPlayerState.GetCurrentRank () +
			" Awesomeness: " + currentPlayerState.awesomeness + 
			"\n Next: " + GlobalPlayerState.GetRankMaxAwesomeness(currentPlayerState.GetCurrentRank()+1) +
			"\n Progress " + currentPlayerState.GetRankProgress ();
	}
}

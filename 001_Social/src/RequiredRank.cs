/*
 * Each frame colours the attached Text red while the player's rank is below the minimum rank of
 * the vehicle that SelectChoppa is showing, and white otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class RequiredRank : MonoBehaviour {
	private SelectChoppa selectChoppa;

	private Text text;

	// Use this for initialization
	private void Start () {
		selectChoppa = FindObjectOfType<SelectChoppa>();
		text = GetComponent<Text>();
	}
	
	// Update is called once per frame
	private void Update () {
		var currentPlayerState = GlobalPlayerState.Instance;

		var currentRank = currentPlayerState.GetCurrentRank();
		var requiredRank = selectChoppa.DisplayedChoppa.MinRank;
		if (currentRank < requiredRank) {
			text.color = Color.red;
		} else {
			text.color = Color.white;
		}
	}
}

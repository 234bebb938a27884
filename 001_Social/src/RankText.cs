/*
 * Shows "RANK n" from the global player state. Whenever the rank changes, it updates the text,
 * spawns the rank-up particle as a child at this position and tweens the text colour from red back
 * to its own.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RankText : MonoBehaviour {
	private Text rankText;
	public GameObject rankUpParticle;

	private int currentRank = -1;

	// Use this for initialization
	private void Start () {
		rankText = GetComponent<Text> ();
		currentRank = GlobalPlayerState.Instance.GetCurrentRank ();
		rankText.text = "RANK " + currentRank;
	}
	
	// Update is called once per frame
	private void Update () {
		var newRank = GlobalPlayerState.Instance.GetCurrentRank ();
		if (newRank != currentRank) {
			rankText.text = "RANK " + newRank;
			currentRank = newRank;

			Vector3 pos = transform.position;
			GameObject instance = Instantiate(rankUpParticle);
			instance.transform.position = pos;

			instance.transform.parent = transform;

			rankText.DOColor (Color.red, 0.75f).From ();
		}
	}
}

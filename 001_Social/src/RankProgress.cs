/*
 * Draws a rank progress bar from the global player state. Both images share one full width
 * captured in Start. newProgress jumps straight to the latest progress, while currentProgress
 * tweens toward it over one second with DOTween. When progress drops, currentProgress snaps to
 * zero and its tween is killed.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class RankProgress : MonoBehaviour {

	public Image currentProgress;
	public RawImage newProgress;
	/// <summary>
	/// The full bar size is read once; every size set later is this width times the progress value.
	/// </summary>
	private float width, height;

	private float currentProgressPercentage;
	private int currentRank;

	private void Start() {
		width = currentProgress.rectTransform.rect.width;
		height = currentProgress.rectTransform.rect.height;

		currentRank = GlobalPlayerState.Instance.GetCurrentRank();
		currentProgressPercentage = GlobalPlayerState.Instance.GetRankProgress();

		currentProgress.rectTransform.sizeDelta = new Vector2(width * currentProgressPercentage, height);
		newProgress.rectTransform.sizeDelta = new Vector2(width * currentProgressPercentage, height);
	}

	void Update () {
		// Ugly, not framerate independent but will maybe work OK.
		var newProgressPercentage = GlobalPlayerState.Instance.GetRankProgress();

		var newRank = GlobalPlayerState.Instance.GetCurrentRank();

		if (currentRank < newRank) {
			currentRank = newRank;
		}

		if (currentProgressPercentage < newProgressPercentage) {
			// Transform currentProgress to newProgress!
			currentProgress.rectTransform.DOSizeDelta(new Vector2(width * newProgressPercentage, height), 1).id = 1;
			newProgress.rectTransform.sizeDelta = new Vector2(width * newProgressPercentage, height);
			currentProgressPercentage = GlobalPlayerState.Instance.GetRankProgress();
		} else if (currentProgressPercentage > newProgressPercentage) {
			// Transition to 0 and set new percentage
			currentProgress.rectTransform.sizeDelta = new Vector2(0, height);
			DOTween.Kill(1);
			newProgress.rectTransform.sizeDelta = new Vector2(width * newProgressPercentage, height);
			// Resetting to 0 makes the next rise in progress start a new tween from an empty bar.
			currentProgressPercentage = 0;
		}
	}
}

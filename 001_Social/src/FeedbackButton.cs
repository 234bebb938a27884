using UnityEngine;
using CydeVik.Logging;
using DG.Tweening;
using UnityEngine.UI;

public class FeedbackButton : MonoBehaviour {

    private string url = "https://docs.google.com/a/feedback.example/forms/d/FEEDBACK_FORM_ID/viewform";

	// Use this for initialization
	void Start () {
        // Grows by 0.5 from its x scale and back, forever; uniform scale is assumed.
        transform.DOScale(transform.localScale.x + 0.5f, 0.5f).SetEase(Ease.InCubic).SetLoops(-1, LoopType.Yoyo);
    }

    public void GoToFeedback()
    {
        Application.OpenURL(url);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}

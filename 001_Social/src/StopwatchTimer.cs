/*
 * Shows elapsed time in a Text as minutes:seconds:milliseconds, counting only between
 * StartStopwatch and StopStopwatch.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class StopwatchTimer : MonoBehaviour {

	private Text text;
	private float time;
	private bool running;
	

	// Use this for initialization
	void Start () {
		
		text = GetComponent<Text> ();
		time = 0;
		running = false;
	}
	
	// Update is called once per frame
	void Update () {
        if(running)
		    time += Time.deltaTime;

        // At 75.25 seconds this shows 01:15:250; the text is refreshed every frame, even while
        // stopped.
        var seconds = (int)time % 60;
		var minutes = (int)time / 60;
		int milliseconds = (int)((time - (int)time) * 1000);
        
		text.text = String.Format("{0:00}:{1:00}:{2:000}", minutes, seconds, milliseconds);        
	}
	
	public void StartStopwatch(){
		running = true;
	}
	
	public void StopStopwatch(){
		running = false;
        
	}
}

 /*
  * Sets a 60 fps frame rate, landscape-only autorotation, the audio mixer levels and, on
  * high-resolution iPads, a lowered resolution. After splashDuration seconds it fades out and
  * loads the menu scene. Update counts elapsed time and starts the ending coroutine once, guarded
  * by ending.
  */
 using UnityEngine;
using System.Collections;
using CydeVik.Logging;

public class SplashScreen : MonoBehaviour {
	public float splashDuration;
	private float stateTime;
	private bool ending;

	// Use this for initialization
	void Start () {
		//specifying the most precise screen refresh rate
		if (Application.targetFrameRate != 60) {
			Application.targetFrameRate = 60;
		}
		//specifying display orientation
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		Screen.orientation = ScreenOrientation.AutoRotation;

        //Setup sound levels
        var mixer = Resources.Load<UnityEngine.Audio.AudioMixer>("Main");

        // A stored mute flag is converted into saved volumes of -80 for both channels. The flag is
        // then cleared and saved so the conversion runs only once.
        if (GlobalPlayerState.Instance.IsSoundMuted)
        {
            Log.Debug("Player had previously muted audio, muting the new options");
            
            PlayerPrefs.SetFloat("SoundVolume", -80f);
            PlayerPrefs.SetFloat("MusicVolume", -80f);
            PlayerPrefs.Save();
            
            mixer.SetFloat("SoundVolume", -80f);
            mixer.SetFloat("MusicVolume", -80f);
            GlobalPlayerState.Instance.IsSoundMuted = false;
            GlobalPlayerState.Save();
        }
        else
        {
            // Volumes default to 0 when none are stored.
            mixer.SetFloat("SoundVolume", PlayerPrefs.GetFloat("SoundVolume", 0));
            mixer.SetFloat("MusicVolume", PlayerPrefs.GetFloat("MusicVolume", 0));       
        }
        

        //setting screen resolution if ipad(5 and 4)
        if (SystemInfo.deviceModel.Contains ("iPad")) {
			// Any iPad reporting a width over 1024 pixels is set to 1024x768 fullscreen.
			if (Screen.currentResolution.width > 1024) {
                Log.Debug("Detected retina iPad, setting downscaled resolution");
                Screen.SetResolution (1024, 768, true);
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
		stateTime += Time.deltaTime;
		if (stateTime > splashDuration && !ending) {
			ending = true;
			StartCoroutine(EndSplashScreen());
		}
	}

	IEnumerator EndSplashScreen(){
		float fadeTime = transform.GetComponent<Fading>().BeginFade(1);
		// Waits twice the fade duration returned by BeginFade before loading the scene; a fade of
		// 0.8 seconds waits 1.6.
		yield return new WaitForSeconds(fadeTime * 2f);
		Application.LoadLevel("menutest"); 
	}
}

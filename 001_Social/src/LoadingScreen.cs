/*
 * Picks the scene to open after this screen, sending players who have not passed the tutorial to
 * the tutorial scene, and loads it once streaming is done.
 */
using UnityEngine;


public class LoadingScreen : MonoBehaviour
{
    private string loadedScene;
    public string tutorialScene;
	// Use this for initialization
	void Start ()
	{
	    LanguageInitializer.Init();
		loadedScene = SelectChoppa.loadedLevel;
	    if (!GlobalPlayerState.Instance.HasPassedTutorial)
	    {
	        loadedScene = tutorialScene;
	    }
	}

    // Update is called once per frame
    void Update()
    {
        // Polls every frame until the chosen scene reports full stream progress.
        if (Application.GetStreamProgressForLevel(loadedScene) == 1)
        {
            Application.LoadLevel(loadedScene);
        }
    }
}

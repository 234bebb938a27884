using UnityEngine;

/// <summary>
/// Marks the tutorial scene. While the tutorial runs, steering counts only while one of the shown
/// TutorialHelper buttons is held, or when none is shown; once finished, any input counts.
/// SkipTutorialTransition leaves for nextScene.
/// </summary>
public class TutorialScene : MonoBehaviour
{
    public string nextScene = "selectchoppa";

    private bool finished;

    public bool IsCorrectInput()
    {
        if (finished)
        {
            return true;
        }

        TutorialHelper[] helpers = FindObjectsOfType<TutorialHelper>();
        if (helpers.Length == 0)
        {
            return true;
        }

        foreach (TutorialHelper helper in helpers)
        {
            if (helper.IsValid())
            {
                return true;
            }
        }
        return false;
    }

    public void OnTutorialFinished()
    {
        finished = true;
    }

    public void SkipTutorialTransition()
    {
        SceneTransition sceneTransition = FindObjectOfType<SceneTransition>();
        sceneTransition.fadeOnInit = false;
        sceneTransition.noSceneChange = false;
        sceneTransition.reverseDirection = false;
        sceneTransition.initialize(nextScene);
    }
}

using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Fades with the Fading on this object, then loads a scene. initialize fades out (in when
/// reverseDirection is set) and loads the scene once the fade is done, unless noSceneChange is set.
/// fadeOnInit fades in (out when reversed) when the object starts. Without a Fading the scene loads
/// at once.
/// </summary>
public class SceneTransition : MonoBehaviour
{
    public bool fadeOnInit;
    public bool noSceneChange;
    public bool reverseDirection;

    void Start()
    {
        Fading fading = GetComponent<Fading>();
        if (fadeOnInit && fading != null)
        {
            fading.BeginFade(reverseDirection ? 1 : -1);
        }
    }

    public void initialize(string sceneName)
    {
        StartCoroutine(Transition(sceneName));
    }

    IEnumerator Transition(string sceneName)
    {
        Fading fading = GetComponent<Fading>();
        if (fading != null)
        {
            // Fading changes its alpha by fadeSpeed per second, so a whole fade takes 1 / fadeSpeed.
            float fadeSpeed = fading.BeginFade(reverseDirection ? -1 : 1);
            if (fadeSpeed > 0)
            {
                yield return new WaitForSeconds(1f / fadeSpeed);
            }
        }

        if (!noSceneChange)
        {
            SceneManager.LoadScene(sceneName);
        }
    }
}

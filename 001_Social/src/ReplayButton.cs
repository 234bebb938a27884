/*
 * Hides the replay button's GameObject at start when no EveryplayManager exists or recording is
 * unsupported.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplayButton : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        if (GameObject.FindObjectOfType<EveryplayManager>() == null
            || !GameObject.FindObjectOfType<EveryplayManager>().CanRecord()){
            this.gameObject.SetActive(false);
        }
    }
}

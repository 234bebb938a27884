using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Keeps this object's Button interactable only once the Timers cooldown timerId has run out.
/// forceInteractableToDisabled keeps it off regardless, e.g. while a dialog is open.
/// </summary>
public class TimerButton : MonoBehaviour
{
    public string timerId;
    public bool forceInteractableToDisabled;

    private Button button;

    void Start()
    {
        button = GetComponent<Button>();
    }

    void Update()
    {
        button.interactable = !forceInteractableToDisabled && Timers.GetRemaining(timerId) <= 0;
    }
}

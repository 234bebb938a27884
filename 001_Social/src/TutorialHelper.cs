/*
 * Tracks whether a pointer is held down on this UI element, and IsValid exposes the flag. A press
 * sets it and a release or exit clears it. Entering while the mouse button or a touch is down sets
 * it again, so dragging back in counts.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TutorialHelper : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler, IPointerEnterHandler
{
    bool valid;

    public void OnPointerDown(PointerEventData eventData)
    {
        this.valid = true;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        this.valid = false;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (Input.GetMouseButton(0) || Input.touches.Length > 0) this.valid = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.valid = false;
    }

    internal bool IsValid()
    {
        return valid;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}

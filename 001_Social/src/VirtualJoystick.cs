using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An on-screen stick. When isEnabled, the chopper steers by it instead of touch or mouse: dragging
/// from where the press began gives a direction whose length grows to 1 at radius pixels; letting go
/// gives zero, and the chopper hovers. The settings toggle keeps isEnabled in PlayerPrefs under
/// PrefsKey: 1 is on.
/// </summary>
public class VirtualJoystick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    public bool isEnabled;
    public Vector2 direction;

    public const string PrefsKey = "VirtualJoystick";

    public float radius = 100f;

    private Vector2 pressPosition;

    void Start()
    {
        isEnabled = PlayerPrefs.GetFloat(PrefsKey, 0f) == 1f;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        pressPosition = eventData.position;
        direction = Vector2.zero;
    }

    public void OnDrag(PointerEventData eventData)
    {
        direction = Vector2.ClampMagnitude((eventData.position - pressPosition) / radius, 1f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        direction = Vector2.zero;
    }
}

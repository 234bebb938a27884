using UnityEngine;

public class UIScaler : MonoBehaviour
{
    public GameObject[] uiElements;
    public float scaleAmount;

    // Start is called before the first frame update
    void Start()
    {
        foreach (var element in uiElements)
        {
            // Multiplies the existing scale, so a value of 2 turns scale 0.5 into 1.
            element.transform.localScale *= scaleAmount;
        }
    }
}

/*
 * Binds a UI Toggle to a float stored in PlayerPrefs under key: onValue means on and any other
 * value means off. Start restores the state and label before adding the listener, so restoring
 * writes nothing back. Each later change saves onValue or offValue and updates the optional label.
 */
using UnityEngine;
using UnityEngine.UI;

public class PersistentToggle : MonoBehaviour
{
    public Text text;
    public string onText;
    public string offText;

    public string key;

    public float onValue = -80f;
    public float offValue;

    Toggle toggle;

    // Start is called before the first frame update
    void Start()
    {
        toggle = GetComponent<Toggle>();
        
        var storedValue = PlayerPrefs.GetFloat(key, 0f);

        // A missing key reads as 0, so with the default onValue of -80 a fresh install starts off.
        if (Mathf.Approximately(storedValue, onValue))
        {
            toggle.isOn = true;

            if (text != null)
            {
                text.text = onText;
            }
        }
        else
        {
            toggle.isOn = false;

            if (text != null)
            {
                text.text = offText;
            }
        }
        
        toggle.onValueChanged.AddListener(OnToggle);
    }

    private void OnToggle(bool isOn)
    {
        if (isOn)
        {
            PlayerPrefs.SetFloat(key, onValue);

            if (text != null)
            {
                text.text = onText;
            }
        }
        else
        {
            PlayerPrefs.SetFloat(key, offValue);

            if (text != null)
            {
                text.text = offText;
            }
        }
        
        PlayerPrefs.Save();
    }
}

/*
 * Writes the template into the attached Text with "{}" replaced by GetStringValue, once at Start
 * or every frame when realtime is set.
 */
using SmartLocalization;
using UnityEngine;
using UnityEngine.UI;

public class TextBinder : PropertySolver
{
    private Text text;
    public string template;

    // Use this for initialization
    void Start()
    {
        this.text = GetComponent<Text>();
        if(!this.realtime) 
            this.SetValue();
    }

    // Update is called once per frame
    void Update()
    {
        if (this.realtime) this.SetValue();
    }

    private void SetValue()
    {
        var value = template;
        // When localized is set, template is a key whose translation becomes the template, and a
        // null result leaves the text as it was.
        if(localized)
            value = LanguageManager.Instance.GetTextValue(template);
        if (value != null) text.text = value.Replace("{}", this.GetStringValue());
    }
}

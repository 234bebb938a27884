/*
 * On the first frame, replaces the {VERSION} placeholder in this object's Text with the
 * application version.
 */
using UnityEngine;
using UnityEngine.UI;

public class VersionReplacer : MonoBehaviour
{
    private bool replaced = false;
    
    void Update()
    {
        if (!replaced)
        {
            GetComponent<Text>().text = GetComponent<Text>().text.Replace("{VERSION}", Application.version);
            replaced = true;
        }
    }
}

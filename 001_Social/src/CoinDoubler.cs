using UnityEngine;

/// <summary>
/// Owns the coin doubler dialog, which Escape on the choppa screen closes.
/// </summary>
public class CoinDoubler : MonoBehaviour
{
    public GameObject dialog;

    public void OpenDialog()
    {
        dialog.SetActive(true);
    }

    public void CloseDialog()
    {
        dialog.SetActive(false);
    }
}

using UnityEngine;

/// <summary>
/// The button that opens the coin doubler dialog; it is hidden while the displayed choppa already
/// doubles coins.
/// </summary>
public class CoinDoublerDialogButton : MonoBehaviour
{
    public void DisableCoinDoublerButton()
    {
        gameObject.SetActive(false);
    }

    public void EnableCoinDoublerButton()
    {
        gameObject.SetActive(true);
    }
}

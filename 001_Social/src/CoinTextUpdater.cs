using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's coins in this object's Text. FlashRed turns the text red for flashTime
/// seconds, when the player is short of coins.
/// </summary>
public class CoinTextUpdater : MonoBehaviour
{
    public float flashTime = 0.5f;

    private Text text;
    private Color normalColor;

    void Start()
    {
        text = GetComponent<Text>();
        normalColor = text.color;
        UpdateCoinText();
    }

    public void UpdateCoinText()
    {
        text.text = GlobalPlayerState.Instance.coins.ToString();
    }

    public void FlashRed()
    {
        StartCoroutine(Flash());
    }

    IEnumerator Flash()
    {
        text.color = Color.red;
        yield return new WaitForSeconds(flashTime);
        text.color = normalColor;
    }
}

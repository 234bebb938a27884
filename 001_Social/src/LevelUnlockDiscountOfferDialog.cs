using UnityEngine;

/// <summary>
/// Offers the desert at the discounted price for a finished rewarded video. After the discount the
/// level dialog's unlock button buys the desert at that price.
/// </summary>
public class LevelUnlockDiscountOfferDialog : MonoBehaviour
{
    public void CloseDialog()
    {
        gameObject.SetActive(false);
    }

    public void WatchAdForDiscount()
    {
        FindObjectOfType<SelectChoppa>().DesertWithAd(OnDiscount);
    }

    private void OnDiscount()
    {
        CloseDialog();
        FindObjectOfType<SelectLevelDialog>().DiscountSuccessful();
    }
}

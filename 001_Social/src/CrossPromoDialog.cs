/*
 * Fills this dialog's three texts from the promotion manager's data and shows it when a
 * proprietary ad turn is due. It hides again on close, or after the button opens the promotion's
 * link.
 */
using CydeVik.Promotion;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Our own ad: shows the first promotion of an enabled campaign when the AdManager gives it its
/// turn. The button opens the promotion's address.
/// </summary>
public class CrossPromoDialog : MonoBehaviour
{
    public Text nameText;
    public Text descriptionText;
    public Text buttonText;

    /// <summary>
    /// The promotion last shown, which OpenPromotion reads. Closing the dialog does not clear it.
    /// </summary>
    private Promotion promotion;

    public void OpenCrossPromoDialog()
    {
        PromotionManager promotionManager = FindObjectOfType<PromotionManager>();
        PromotionData data = promotionManager == null ? null : promotionManager.GetPromotionData();
        if (data == null || data.campaignSettings == null || !data.campaignSettings.enabled
            || data.promotions == null || data.promotions.Count == 0)
        {
            return;
        }

        // The data is checked before the turn is asked for, because TakeProprietaryAdTurn resets
        // its counter when it returns true. Asking first would spend a turn with nothing to show.
        AdManager adManager = FindObjectOfType<AdManager>();
        if (adManager == null || !adManager.TakeProprietaryAdTurn())
        {
            return;
        }

        // Always the list's first entry. Nothing here rotates through the others.
        promotion = data.promotions[0];
        nameText.text = promotion.name;
        descriptionText.text = promotion.description;
        buttonText.text = promotion.buttonText;

        gameObject.SetActive(true);
    }

    public void CloseCrossPromoDialog()
    {
        gameObject.SetActive(false);
    }

    public void OpenPromotion()
    {
        // With no address the dialog still closes, so the button never leaves it open.
        if (promotion != null && !string.IsNullOrEmpty(promotion.buttonUrl))
        {
            Application.OpenURL(promotion.buttonUrl);
        }

        CloseCrossPromoDialog();
    }
}

using System;
using AppStore;
using CydeVik.Logging;
using UnityEngine;

/// <summary>
/// In-app purchases through the app store, keyed by Choppa.Id. A paid purchase unlocks that choppa
/// through SelectChoppa.SetAsPurchased; an unpaid one changes nothing.
/// </summary>
public class IAPUtil : MonoBehaviour
{
    /// <summary>
    /// Null when the store has no title for the product.
    /// </summary>
    public string GetLocalizedTitle(string productId)
    {
        return Store.GetTitle(productId);
    }

    /// <summary>
    /// Null when the store has no price for the product.
    /// </summary>
    public string GetLocalizedPriceString(string productId)
    {
        return Store.GetPriceString(productId);
    }

    public void PurchaseIAP(string productId)
    {
        Store.Purchase(productId, (paid) =>
        {
            OnPurchaseFinished(productId, paid);
        });
    }

    private void OnPurchaseFinished(string productId, bool paid)
    {
        if (!paid)
        {
            Log.Debug("Purchase of {0} was not paid", productId);
            return;
        }

        Choppa choppa = Array.Find(GlobalPlayerState.ALL_CHOPPAS, c => c.Id == productId);
        SelectChoppa selectChoppa = FindObjectOfType<SelectChoppa>();
        if (choppa == null || selectChoppa == null)
        {
            Log.Debug("Paid purchase of {0} has no choppa to unlock", productId);
            return;
        }

        selectChoppa.SetAsPurchased(choppa);
    }
}

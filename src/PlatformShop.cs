/*
 * Only logs Unity IAP purchase callbacks: the product on success, plus the failure reason on
 * failure.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class PlatformShop : MonoBehaviour
{
    public void OnPurchaseComplete(Product product)
    {
        Debug.LogFormat("OnPurchaseComplete: {0}", product);
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason p)
    {
        Debug.LogFormat("OnPurchaseFailed: {0} / Reason: {1}", product, p);
    }
}

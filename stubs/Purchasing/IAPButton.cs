// A plain stand-in for Unity IAP's IAPButton (UnityEngine.Purchasing). No store is reachable, so
// every purchase fails as unpaid (PaymentDeclined); only a test's own call to CompleteForTest makes
// one succeed.
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.Purchasing
{
    [RequireComponent(typeof(Button))]
    public class IAPButton : MonoBehaviour
    {
        public class OnPurchaseCompletedEvent : UnityEvent<Product> { }

        public class OnPurchaseFailedEvent : UnityEvent<Product, PurchaseFailureReason> { }

        public string productId;
        public OnPurchaseCompletedEvent onPurchaseComplete = new OnPurchaseCompletedEvent();
        public OnPurchaseFailedEvent onPurchaseFailed = new OnPurchaseFailedEvent();

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(PurchaseProduct);
        }

        /// <summary>What pressing the button does: the store answers unpaid.</summary>
        public void PurchaseProduct()
        {
            Debug.Log("IAP: purchase of " + productId + " declined (unpaid)");
            onPurchaseFailed.Invoke(new Product(productId), PurchaseFailureReason.PaymentDeclined);
        }

        /// <summary>Test hook only (internal, seen by the tests' assembly alone): completes a purchase of this
        /// button's product as if it were paid.</summary>
        internal void CompleteForTest()
        {
            Debug.Log("IAP: purchase of " + productId + " completed by a test");
            onPurchaseComplete.Invoke(new Product(productId));
        }
    }
}

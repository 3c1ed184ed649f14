// A plain stand-in for Unity IAP's Product, its definition and the purchase failure reasons.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public ProductDefinition definition { get; }

        internal Product(string id)
        {
            definition = new ProductDefinition(id);
        }
    }

    public class ProductDefinition
    {
        public string id { get; }

        internal ProductDefinition(string id)
        {
            this.id = id;
        }
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }
}

// Stand-in for Unity IAP's ProductMetadata: a product's price and currency as the store localised them.
namespace UnityEngine.Purchasing
{
    public class ProductMetadata
    {
        public decimal localizedPrice { get; private set; }
        public string isoCurrencyCode { get; private set; }
    }
}

/*
 * Joins a product's fixed ProductInfo (id and type) with the Unity IAP Product that IAPManager
 * attaches after the store initializes. Store-derived values are read from that Product and fall
 * back to null, or to -1 for Price, until it is set. IsPurchased is a plain flag written by the
 * purchase storage, and ToString puts every property on its own line for logging.
 */
using System.Text;
using DRARITEC.IAP;
using UnityEngine.Purchasing;

namespace DRARITEC.IAP
{
    internal class ProductWrapper : IProduct
    {
        private readonly ProductInfo _productInfo;
        private Product _product;
        private bool _isPurchased;

        public ProductWrapper(ProductInfo productInfo)
        {
            _productInfo = productInfo;
        }

        public string Id { get { return _productInfo.Id; } }

        public string LocalizedTitle { get { return _product != null ? _product.metadata.localizedTitle : null; } }

        public string LocalizedDescription { get { return _product != null ? _product.metadata.localizedDescription : null; } }

        public string LocalizedPrice { get { return _product != null ? _product.metadata.localizedPriceString : null; } }

        public string Currency { get { return _product != null ? _product.metadata.isoCurrencyCode : null; } }

        /// <summary>
        /// The store's decimal price is narrowed to float; -1 marks a product not yet linked to the
        /// store.
        /// </summary>
        public float Price { get { return _product != null ? (float)_product.metadata.localizedPrice : -1; } }

        public string TransactionId { get { return _product != null ? _product.transactionID : null; } }

        public ProductType ProductType { get { return _productInfo.ProductType; } }

        /// <summary>
        /// Always true, so LaunchPurchase never rejects a product on this check.
        /// </summary>
        public bool CanBePurchased { get { return true; } }

        public bool IsPurchased { get { return _isPurchased; } set { _isPurchased = value; } }

        /// <summary>
        /// Set by IAPManager when the store initializes, and null before that.
        /// </summary>
        public Product Product { get { return _product; } set { _product = value; } }

        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendLine("Id: " + Id);
            sb.AppendLine("Can be purchased: " + CanBePurchased);
            sb.AppendLine("Is purchased: " + IsPurchased);
            sb.AppendLine("Localized title: " + LocalizedTitle);
            sb.AppendLine("Localized description: " + LocalizedDescription);
            sb.AppendLine("Localized price: " + LocalizedPrice);
            sb.AppendLine("Currency: " + Currency);
            sb.AppendLine("Price: " + Price);
            sb.AppendLine("Transaction id: " + TransactionId);
            sb.AppendLine("ProductType: " + this.ProductType);
            return sb.ToString();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing.Security;

namespace DRARITEC.IAP
{
    /// <summary>
    /// Derives ownership from each product's store receipt, checked with the Google Play key. A
    /// non-consumable is owned if a valid receipt matches its id. A subscription is owned if a
    /// matching receipt's purchase date plus the subscription period lies after the time provider's
    /// UTC now. Consumable state comes only from ProductPurchased and ProductConsumed.
    /// </summary>
    internal class AndroidPurchaseStorage : IPurchaseStorage
    {
        private List<ProductWrapper> _products;
        private ITimeProvider _timeProvider;

        public void Init(ITimeProvider timeProvider, IEnumerable<ProductWrapper> products)
        {
            _timeProvider = timeProvider;
            _products = products.ToList();
            SyncPurchaseState();
        }

        public void SyncPurchaseState()
        {
            foreach (var product in _products)
            {
                // Consumables are left unchanged here.
                if (product.ProductType == ProductType.NonConsumable)
                {
                    product.IsPurchased = HasReceipt(product);
                }
                else if (product.ProductType != ProductType.Consumable)
                {
                    product.IsPurchased = IsSubscriptionValid(product);
                }
            }
        }

        public void ProductPurchased(ProductWrapper product)
        {
            if (product.ProductType == ProductType.Consumable || product.ProductType == ProductType.NonConsumable)
            {
                product.IsPurchased = true;
            }
            else
            {
                // Subscriptions are checked against the product's receipt instead of being marked
                // owned outright.
                product.IsPurchased = IsSubscriptionValid(product);
            }
        }

        public void ProductConsumed(ProductWrapper product)
        {
            if (product.ProductType == ProductType.Consumable)
            {
                product.IsPurchased = false;
            }
            else
            {
                Debug.LogError("[IAP] Product " + product.Id + " is not consumable and can't be consumed");
            }
        }

        /// <summary>
        /// Null when the store has not bound the product yet, when it has no receipt, or when the
        /// receipt does not pass validation; a warning is logged for the last case.
        /// </summary>
        private IPurchaseReceipt[] GetValidReceipts(ProductWrapper product)
        {
            if (product.Product == null || !product.Product.hasReceipt)
            {
                return null;
            }
            try
            {
                var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.bundleIdentifier);
                return validator.Validate(product.Product.receipt);
            }
            catch (Exception ex)
            {
                Debug.LogWarning("[IAP] Can't validate receipt of product " + product.Id + ": " + ex);
                return null;
            }
        }

        private bool HasReceipt(ProductWrapper product)
        {
            var receipts = GetValidReceipts(product);
            if (receipts != null)
            {
                foreach (var receipt in receipts)
                {
                    if (receipt.productID == product.Id && IsPurchasedState(receipt))
                    {
                        return true;
                    }
                }
            }
            Debug.LogWarning("[IAP] Receipt for product " + product.Id + " was not found");
            return false;
        }

        private bool IsSubscriptionValid(ProductWrapper product)
        {
            var receipts = GetValidReceipts(product);
            if (receipts != null)
            {
                foreach (var receipt in receipts)
                {
                    if (receipt.productID == product.Id && IsPurchasedState(receipt) && GetExpirationDate(receipt.purchaseDate, product.ProductType) > _timeProvider.GetUtcNow())
                    {
                        Debug.Log("[IAP] Subscription " + product.Id + " is valid");
                        return true;
                    }
                }
            }
            Debug.LogWarning("[IAP] Valid receipt for subscription " + product.Id + " not found");
            return false;
        }

        /// <summary>
        /// A cancelled or refunded Google Play purchase does not count.
        /// </summary>
        private static bool IsPurchasedState(IPurchaseReceipt receipt)
        {
            var googleReceipt = receipt as GooglePlayReceipt;
            return googleReceipt == null || googleReceipt.purchaseState == GooglePurchaseState.Purchased;
        }

        private static DateTime GetExpirationDate(DateTime purchaseDate, ProductType type)
        {
            switch (type)
            {
                case ProductType.Subscription1Week:
                    return purchaseDate.AddDays(7);
                case ProductType.Subscription1Month:
                    return purchaseDate.AddMonths(1);
                case ProductType.Subscription3Months:
                    return purchaseDate.AddMonths(3);
                case ProductType.Subscription6Months:
                    return purchaseDate.AddMonths(6);
                case ProductType.Subscription1Year:
                    return purchaseDate.AddYears(1);
                default:
                    return purchaseDate;
            }
        }
    }
}

/*
 * Keeps each ProductWrapper.IsPurchased in step with the App Store receipt. The app receipt is
 * read from Unity IAP's Apple configuration, checked locally by AppleValidator with the
 * AppleTangle data, and its in-app receipts are cached. Non-consumables count as purchased when
 * any receipt carries their id, and subscriptions when such a receipt has not yet expired by the
 * time provider's clock; consumables are left as they are. Init must run before the other methods,
 * since it stores the time provider and the product list they use.
 */
using System;
using System.Collections.Generic;
using DRARITEC.IAP;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace DRARITEC.IAP
{
    internal class IosPurchaseStorage : IPurchaseStorage
    {
        private AppleInAppPurchaseReceipt[] _productReceipts;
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
            UpdateProductReceipts();
            foreach (var product in _products)
            {
                // Consumables are skipped, so their flag keeps whatever ProductPurchased or
                // ProductConsumed last set.
                if (product.ProductType == ProductType.NonConsumable)
                {
                    product.IsPurchased = HasReceipt(product.Id);
                }
                else if (product.ProductType != ProductType.Consumable)
                {
                    // Every type other than consumable and non-consumable is treated as a
                    // subscription.
                    product.IsPurchased = IsSubscriptionValid(product.Id);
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
                // A subscription counts as purchased only if the freshly read receipt shows it
                // unexpired.
                product.IsPurchased = IsSubscriptionValid(product.Id);
            }
        }

        public void ProductConsumed(ProductWrapper product)
        {
            if (product.ProductType == ProductType.Consumable)
            {
                // Only consumables can be cleared; anything else is logged and left unchanged.
                product.IsPurchased = false;
            }
            else
            {
                Debug.LogError("[IAP] Product " + product.Id + " is not consumable and can't be consumed");
            }
        }

        private void UpdateProductReceipts()
        {
            try
            {
                var tangleData = AppleTangle.Data();
                var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
                var appleConfig = builder.Configure<IAppleConfiguration>();
                var receiptData = Convert.FromBase64String(appleConfig.appReceipt);
                var validator = new AppleValidator(tangleData);
                var result = validator.Validate(receiptData);
                _productReceipts = result.inAppPurchaseReceipts;
            }
            catch (Exception ex)
            {
                // On any failure the previous receipts are kept, and they stay null if no read has
                // ever succeeded.
                Debug.LogWarning("[IAP] Can't update product receipts: " + ex);
            }
        }

        private bool HasReceipt(string storeId)
        {
            // With no receipts loaded, every lookup returns false.
            if (_productReceipts != null)
            {
                foreach (var receipt in _productReceipts)
                {
                    if (receipt.productID == storeId)
                    {
                        return true;
                    }
                }
            }
            Debug.LogWarning("[IAP] Receipt for product " + storeId + " was not found");
            return false;
        }

        private bool IsSubscriptionValid(string storeId)
        {
            // The receipt is read again on every call, so SyncPurchaseState reads it once more for
            // each subscription.
            UpdateProductReceipts();
            if (_productReceipts != null)
            {
                foreach (var receipt in _productReceipts)
                {
                    // The comparison is strict: with expiry at 10:00 and now at 09:59 the
                    // subscription is valid, but at exactly 10:00 it is not.
                    if (receipt.productID == storeId && receipt.subscriptionExpirationDate > _timeProvider.GetUtcNow())
                    {
                        Debug.Log("[IAP] Subscription " + storeId + " is valid");
                        return true;
                    }
                }
            }
            Debug.LogWarning("[IAP] Valid receipt for subscription " + storeId + " not found");
            return false;
        }
    }
}

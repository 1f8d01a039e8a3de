/*
 * Wraps a store manager component, built from a prefab, behind IInAppPurchases. Init creates the
 * prefab, hooks init and restore events, and calls InitCallExpression, which gathers every
 * configured product, subscription and offer id and starts the store. On success both price lists
 * are rebuilt and InitFinished fires. On failure the init call is scheduled again after 120
 * through RuntimeTimer. Purchases go through LaunchBuy, which refuses to start while the store is
 * not ready or another purchase is running. Results come back through PurchaseProcessCompleted
 * together with the product id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.UI;
using DRARITEC.IAP;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.TimeManagement;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Purchases
{
    internal class InAppPurchases : IInAppPurchases
    {
        private IIAPManager _inapManager;
        /// <summary>
        /// Set at the start of Init, before the store is ready. It blocks a second Init and makes
        /// IsSubscriptionActive return false until Init has run.
        /// </summary>
        private bool _isInited;

        /// <summary>
        /// Each event starts with an empty handler, so it can be raised without a null check.
        /// </summary>
        public event Action InitFinished = () => { };
        public event Action<bool> RestoreFinished = b => { };
        public event Action<PurchaseResult, string> PurchaseProcessCompleted = (result, s) => { };

        [Dependency]
        public PrefabsProvider PrefabsProvider { private get; set; }

        [Dependency]
        public InAppSettings InAppSettings { private get; set; }

        [Dependency]
        public IRuntimeTimer RuntimeTimer { private get; set; }

        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { private get; set; }

        [Dependency]
        public BankModel BankModel { private get; set; }

        private readonly string ValidationAppId = "YOUR_VALIDATION_APP_ID";
        private readonly string GooglePlayPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

        /// <summary>
        /// Set once OnStoreInited has run both recalculations, even if one of them logged an error
        /// and kept its previous list.
        /// </summary>
        public bool IsPricesLoaded { get; private set; }

        public IEnumerable<EventOffer> EventOffers
        {
            get { return InAppSettings.EventOffers; }
        }

        public IEnumerable<DiscountOffer> DiscountOffers
        {
            get { return InAppSettings.DiscountOffers; }
        }

        /// <summary>
        /// Null until the first successful store init. After that it holds event-offer prices
        /// followed by discount-offer prices, in settings order.
        /// </summary>
        public IList<PriceInfo> OfferPrices
        {
            get; private set;
        }

        public IEnumerable<ProductSetting> ProductInfos
        {
            get { return InAppSettings.ProductSettings; }
        }

        /// <summary>
        /// Null until the first successful store init. After that it holds one entry per
        /// ProductSettings item, in order.
        /// </summary>
        public IList<PriceInfo> ProductPrices { get; private set; }

        public SubscribitionSetting SubscribitionData
        {
            get { return InAppSettings.SubscribitionSetting; }
        }

        /// <summary>
        /// Null when the store has no product whose id matches the subscription store id.
        /// </summary>
        public string LocalisedSubscriptionPrice
        {
            get
            {
                var product = GetSubscription();
                return product == null ? null : product.LocalizedPrice;
            }
        }

        public bool IsSubscriptionActive
        {
            get
            {
                // Before Init, _inapManager is null, so this check keeps the code below from
                // dereferencing it.
                if (!_isInited)
                    return false;

                IProduct subscription = GetSubscription();

                return subscription != null && subscription.IsPurchased;
            }
        }

        public void Init()
        {
            // Only the first call does any work. The flag is set before the prefab is created, so
            // a later call returns early even if this one threw.
            if(_isInited)
                return;

            if(PrefabsProvider == null)
                Debug.LogError("PrefabsProvider is null");

            _isInited = true;

            var gameObject = UnityEngine.Object.Instantiate(PrefabsProvider.IapPurchases.Value);
            _inapManager = gameObject.GetComponent<IIAPManager>();

            if(_inapManager == null)
                Debug.LogError("_inappManager is null");

            // The init handlers are removed again in OnStoreInited. The restore handlers stay for
            // the object's lifetime and map both outcomes to RestoreFinished.
            _inapManager.InitSucceeded += OnStoreInited;
            _inapManager.InitFailed += OnStoreInitFailed;
            _inapManager.RestoreSucceeded += () => { RestoreFinished(true); };
            _inapManager.RestoreFailed += () => { RestoreFinished(false); };

            if(InAppSettings == null)
                Debug.LogError("InAppSettings is null");

            // Also re-run on each retry scheduled by OnStoreInitFailed.
            InitCallExpression();
        }

        public void StartBuyingProduct(string id)
        {
            LaunchBuy(id);
        }

        public void StartBuyingSubscribition()
        {
            // Buys the subscription along the same path as products, keyed by the subscription
            // store id.
            LaunchBuy(SubscribitionData.StoreId);
        }

        public void RestorePurchases()
        {
            // Both guards log and return without raising RestoreFinished, so no restore callback
            // follows a refused request.
            if(!_inapManager.Inited)
            {
                Debug.LogError("IAP is not inited");
                return;
            }

            if(_inapManager.RestoreInProgress)
            {
                Debug.LogError("Restore in progress");
                return;
            }

            _inapManager.RestorePurchases();
        }

        private IProduct GetSubscription()
        {
            var subscriptionId = SubscribitionData.StoreId;
            var subscriptions = _inapManager.GetProducts();
            // Returns the first product whose Id equals the configured subscription id, or null if
            // there is none.
            var subscription = subscriptions.FirstOrDefault(p => p.Id == subscriptionId);
            return subscription;
        }

        private void LaunchBuy(string id)
        {
            // Each rejection here only logs. PurchaseProcessCompleted is not raised, so no
            // completion event follows a refused request.
            if(!_inapManager.Inited)
            {
                Debug.LogError("StartBuyingProduct called when sotr is not inited yet");
                return;
            }

            if(_inapManager.PurchaseInProgress)
            {
                Debug.LogError("StartBuyingProduct called when purchase process already running");
                return;
            }
            
            var product = _inapManager.GetProducts().FirstOrDefault(x => x.Id == id);

            if(product == null)
            {
                Debug.LogError("StartBuyingProduct called with product than is not exist in store");
                return;
            }

            _inapManager.LaunchPurchase(product);
        }

        private void NotifyPurchaseFinished(PurchaseResult result, IProduct product)
        {
            // product must be non-null here, because its Id is read for both the log and the
            // event.
            Debug.Log("Purchase finished. Result: " + result + ". Product: " + product.Id);
            PurchaseProcessCompleted(result, product.Id);
        }

        private void OnStoreInited()
        {
            // Unsubscribing means a later repeated init signal does not rebuild the price lists or
            // raise InitFinished a second time.
            _inapManager.InitSucceeded -= OnStoreInited;
            _inapManager.InitFailed -= OnStoreInitFailed;
            
            RecalculateOfferPrices();
            RecalculateProductPrices();

            IsPricesLoaded = true;
            InitFinished();
        }

        private void OnStoreInitFailed()
        {
            // The failure handler stays attached, so every failed attempt schedules another retry.
            RuntimeTimer.Invoke(InitCallExpression, 120f); //invoke init every 2 min if it fails
        }

        /// <summary>
        /// Builds the id list in a fixed order: product definitions (consumable), then the
        /// subscription (one-month type), then event offers and discount offers (consumable). For
        /// example, 3 products, 2 event offers and 1 discount offer give 7 ids.
        /// </summary>
        void InitCallExpression()
        {
            var ids = InAppSettings.ProductDefinitions.ToList();
            ids.Add(new ProductInfo(InAppSettings.SubscribitionSetting.StoreId, ProductType.Subscription1Month));
            foreach (var o in InAppSettings.EventOffers)
                ids.Add(new ProductInfo(o.StoreId, ProductType.Consumable));

            foreach (var o in InAppSettings.DiscountOffers)
                ids.Add(new ProductInfo(o.StoreId, ProductType.Consumable));

            _inapManager.PurchaseSucceeded += p => { NotifyPurchaseFinished(PurchaseResult.Succeeded, p); };
            _inapManager.PurchaseCanceled += p => { NotifyPurchaseFinished(PurchaseResult.Cancelled, p); };
            _inapManager.PurchaseFailed += p => { NotifyPurchaseFinished(PurchaseResult.Failed, p); };

            _inapManager.Init(ValidationAppId, false, new PurchaseTimeProvider(CurrentTimeProvider), ids.ToArray());
        }

        void RecalculateOfferPrices()
        {
            // Entries go into a local list that is assigned only after every loop succeeds. An
            // exception therefore keeps the previous OfferPrices, which is null on the first run.
            var ids = new List<PriceInfo>();
            try
            {
                // If the store is not ready, return without touching OfferPrices.
                if(!_inapManager.Inited)
                    return;

                var produces = _inapManager.GetProducts().ToArray();
                var eventOffers = InAppSettings.EventOffers.ToArray();
                var discountOffers = InAppSettings.DiscountOffers.ToArray();

                foreach (var eventO in eventOffers)
                {
                    var setting = eventO;
                    // A product missing from the store still yields an entry via SetPriceInfo, so
                    // the list holds one entry per configured offer.
                    var fd = produces.FirstOrDefault(x => x.Id == setting.StoreId);
                    var prInfo = SetPriceInfo(fd, setting.StoreId);
                    ids.Add(prInfo);
                }

                foreach (var eventO in discountOffers)
                {
                    var setting = eventO;
                    var fd = produces.FirstOrDefault(x => x.Id == setting.StoreId);
                    var prInfo = SetPriceInfo(fd, setting.StoreId);
                    ids.Add(prInfo);

                }
            }
            catch (Exception e)
            {
                Debug.LogError("error while retrieving products. Error message: " + e.Message + " " + e.StackTrace);
                return;
            }

            OfferPrices = ids;
        }

        private void RecalculateProductPrices()
        {
            // Follows the same pattern as RecalculateOfferPrices, but covers ProductSettings only;
            // the subscription and offers are not included.
            var ids = new List<PriceInfo>();
            try
            {
                if(!_inapManager.Inited)
                    return;

                var produces = _inapManager.GetProducts().ToArray();
                var prodOffers = InAppSettings.ProductSettings.ToArray();
                foreach (var prodO in prodOffers)
                {
                    var setting = prodO;
                    var fd = produces.FirstOrDefault(x => x.Id == setting.StoreId);
                    var prInfo = SetPriceInfo(fd, setting.StoreId);
                    ids.Add(prInfo);
                }

            }
            catch (Exception e)
            {
                Debug.LogError("error while retrieving products. Error message: " + e.Message + " " + e.StackTrace);
                return;
            }

            ProductPrices = ids;

        }

        /// <summary>
        /// Never returns null. A found product copies its price, currency, localized price and
        /// purchase flag. A missing one logs and yields price 0, empty strings and not purchased.
        /// </summary>
        PriceInfo SetPriceInfo(IProduct fd, string storeId)
        {
            PriceInfo priceInfo = new PriceInfo();
            if(fd != null)
            {
                priceInfo = new PriceInfo
                {
                    StoreId = storeId,
                    Price = fd.Price,
                    Currency = fd.Currency,
                    LocalizedPrice = fd.LocalizedPrice,
                    IsPurchased = fd.IsPurchased
                };
            }
            else
            {
                Debug.LogError("cant find store data for product with id = " + storeId);
                priceInfo = new PriceInfo
                {
                    StoreId = storeId,
                    Price = 0,
                    Currency = String.Empty,
                    LocalizedPrice = String.Empty,
                    IsPurchased = false
                };
            }

            return priceInfo;
        }
    }
}

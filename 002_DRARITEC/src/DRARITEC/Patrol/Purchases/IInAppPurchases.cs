/*
 * In-app purchase contract with Init and three completion events, price and offer data, and calls
 * that start a product purchase, start a subscription purchase or restore purchases.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.Patrol.Purchases
{
    public interface IInAppPurchases
    {
        event Action InitFinished;
        event Action<bool> RestoreFinished;
        event Action<PurchaseResult, string> PurchaseProcessCompleted;

        void Init();

        bool IsPricesLoaded { get; }
        IEnumerable<DiscountOffer> DiscountOffers { get; }
        IEnumerable<EventOffer> EventOffers { get; }
        /// <summary>
        /// OfferPrices and ProductPrices are IList, so they can be indexed, unlike the offer and
        /// product collections, which are only IEnumerable.
        /// </summary>
        IList<PriceInfo> OfferPrices { get; }
        IEnumerable<ProductSetting> ProductInfos { get; }
        IList<PriceInfo> ProductPrices { get; }
        SubscribitionSetting SubscribitionData { get; }
        string LocalisedSubscriptionPrice { get; }
        bool IsSubscriptionActive { get; }
        void StartBuyingProduct(string id);
        void StartBuyingSubscribition();
        void RestorePurchases();
    }
}

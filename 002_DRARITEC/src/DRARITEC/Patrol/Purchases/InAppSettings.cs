/*
 * ScriptableObject asset holding the store catalogue: one subscription, a subscription surrogate,
 * plain products, discount offers and event offers. It also declares PriceInfo, which is filled
 * from live store data. InAppPurchases reads this asset to build the ids it registers with the
 * store and to match store prices back to configured entries. Product definitions are built on
 * first read from the product settings, each registered as consumable, and then cached.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.UI;
using DRARITEC.IAP;
using UnityEngine;

namespace DRARITEC.Patrol.Purchases
{
    [CreateAssetMenu(menuName = "DB/InAppSettings")]
    public class InAppSettings : ScriptableObject
    {
        [SerializeField]
        private SubscribitionSetting _subscribitionSetting;
        [SerializeField]
        private SubscriptionSurrogate _subscriptionSurrogate;
        [SerializeField]
        private ProductSetting[] _productDefinitions;
        [SerializeField]
        private DiscountOffer[] _discountOffer;
        [SerializeField]
        private EventOffer[] _eventOffer;
        
        /// <summary>
        /// Cache for ProductDefinitions. It is null until the first read and reused afterwards, so
        /// later changes to _productDefinitions are not reflected.
        /// </summary>
        private IEnumerable<ProductInfo> _generatedDefs;

        public IEnumerable<ProductInfo> ProductDefinitions
        {
            get
            {
                if(_generatedDefs == null)
                    _generatedDefs = GenerateDefs(_productDefinitions);
                return _generatedDefs;
            }
        }

        public IEnumerable<ProductSetting> ProductSettings
        {
            get { return _productDefinitions; }
        }

        public SubscribitionSetting SubscribitionSetting { get { return _subscribitionSetting; } }

        public SubscriptionSurrogate SubscriptionSurrogate { get { return _subscriptionSurrogate; } }

        public IEnumerable<DiscountOffer> DiscountOffers
        {
            get{ return _discountOffer; }
        }

        public IEnumerable<EventOffer> EventOffers
        {
            get{ return _eventOffer; }
        }

        /// <summary>
        /// Builds one consumable ProductInfo per setting, in array order. A null array makes the
        /// foreach throw.
        /// </summary>
        private IEnumerable<ProductInfo> GenerateDefs(ProductSetting[] settings)
        {
            List<ProductInfo> list = new List<ProductInfo>();
            foreach (var productSetting in settings)
            {
                list.Add(new ProductInfo(productSetting.StoreId, ProductType.Consumable));
            }
            return list;
        }
    }

    [Serializable]
    public class BaseOfferSetting
    {
        public string StoreId;
        public string OfferName;
        public string HudIcon;
        public string IconName;
        public int Priority;
        public string Description;
        public float OfferDuration;
        public float CoolDownDuration;
        public float ReactiveDuration;

        /// <summary>
        /// Copies name, description, icon, HUD icon and offer duration into out parameters. The
        /// cooldown and reactive durations are not included.
        /// </summary>
        public void SetOfferParametears(out string offerName, out string description, out string iconName, out string hudIcon, out float offerDuration)
        {
            offerName = OfferName;
            description = Description;
            iconName = IconName;
            hudIcon = HudIcon;
            offerDuration = OfferDuration;
        }
    }

    [Serializable]
    public class DiscountOffer : BaseOfferSetting
    {
        public int HardCountShowOffer;
        public string BankPackStoreId;
        public string StoreIdUpDiscount;
        public int CountCancelOffer;
        public string StoreIdUpPack;
    }

    [Serializable]
    public class EventOffer : BaseOfferSetting
    {
        public bool ShowUntilBuy;
        public EventOfferType EventOfferType;
        public float DiscountRate;
        public ReceivedItem[] ItemsReceivedIfBuy;
        public int dayStart;
        public int monthStart;
        public int yearStart;
        public int dayEnd;
        public int monthEnd;
        public int yearEnd;
    }

    /// <summary>
    /// Price snapshot for one store id, built by InAppPurchases. It holds price 0 and empty strings
    /// when the store has no matching product.
    /// </summary>
    public class PriceInfo
    {
        public string StoreId;
        public float Price;
        public string Currency;
        public string LocalizedPrice;
        public bool IsPurchased;
    }
}

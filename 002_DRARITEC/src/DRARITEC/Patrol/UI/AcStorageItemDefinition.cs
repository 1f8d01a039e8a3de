/*
 * Plain data classes that owners fill in and hand to the item views; they have no behavior of
 * their own. All fields are public and mutable, and AcDeliveryItemView decrements
 * SecondsTillDelivery in place every frame.
 */
namespace DRARITEC.Patrol.UI
{
    using global::System.Collections.Generic;
    using global::System;

    public class AcCollectableItemDefinition
    {
        public string CollectableGroupID;

        public string TextureName;

        public List<int> Stars;
    }

    public class AcDeliveryItemDefinition
    {
        public string StorageID;

        public string TextureName;

        /// <summary>
        /// Remaining wait in seconds, measured against the DeliveryDuration setting in the delivery
        /// view.
        /// </summary>
        public float SecondsTillDelivery;
    }

    public class AcShopItemDefinition
    {
        public string ItemID;

        public Data.Definition.ShopID ShopID;

        public string TextureName;

        public int Price;

        public Trade.CurrencyType CurrencyType;

        public string CurrencyTextureName;
    }

    public class AcStorageItemDefinition
    {
        public string ItemID;

        /// <summary>
        /// Its count is the quantity that AcStorageItemView displays, so it must not be null.
        /// </summary>
        public List<string> StorageIDs;

        public DateTime LastItemDelivered;

        public string TextureName;
    }
}

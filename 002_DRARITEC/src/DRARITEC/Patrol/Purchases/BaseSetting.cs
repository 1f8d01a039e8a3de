/*
 * Serializable store entry shared by products and subscriptions: store id, currency type and
 * amount, two position flags and icon names.
 */
using System;
using DRARITEC.IAP;

namespace DRARITEC.Patrol.Purchases
{
    [Serializable]
    public class BaseSetting
    {
        public string StoreId;
        public CurrencyType CurrencyType;
        public bool EfficientPosition;
        public bool PopularPosition;
        public int CurrencyCount;
        public string ItemIcon;
        public string BackIcon;
    }
}

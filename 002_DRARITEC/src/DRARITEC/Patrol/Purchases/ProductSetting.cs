/*
 * Product entry that adds a currency amount tied to the first buy.
 */
using System;

namespace DRARITEC.Patrol.Purchases
{
    [Serializable]
    public sealed class ProductSetting : BaseSetting
    {
        public int AdditionalCurrencyFirstBuy;
    }
}

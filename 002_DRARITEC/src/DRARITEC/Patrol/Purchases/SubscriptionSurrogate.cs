/*
 * Subscription setting variant that carries an extra hard-currency amount.
 */
using System;

namespace DRARITEC.Patrol.Purchases
{
    [Serializable]
    public sealed class SubscriptionSurrogate : SubscribitionSetting
    {
        public int HardCurrencyOnPurchase;
    }
}

/*
 * Adds per-day, duration and description labels and both buy buttons to the bank's subscription
 * card.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    [Serializable]
    public class SubscribitionBankItem : BaseBankItem
    {
        public UILabel GemPerDay;

        public UILabel Days;

        public UIButton BuySubscribe;

        public UIButton DisabledBuySubscribe;

        public UILabel Description;
    }
}

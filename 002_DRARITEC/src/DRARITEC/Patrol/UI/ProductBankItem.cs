/*
 * Adds buy, disabled-buy and first-buy bonus references to a bank card for a single product.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    [Serializable]
    public class ProductBankItem : BaseBankItem
    {
        public UIButton BuyProduct;

        public UIButton DisabledBuyProduct;

        public GameObject FirstBuyLabel;

        public UILabel AdditionalGemsForFirstBuy;
    }
}

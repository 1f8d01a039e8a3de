/*
 * Serializable record of one bonus entry: its bonus type, the collectible item id, and the
 * quantity.
 */
using System;

namespace Assets.Scripts.UI
{
    [Serializable]
    public class ReceivedItem
    {
        public BonusType OfferBonusType;
        public string CollectItemId;
        public int Count;
    }
}

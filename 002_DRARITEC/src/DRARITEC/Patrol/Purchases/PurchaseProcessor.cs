/*
 * Init subscribes to InAppPurchases and then starts it; each successful completion is matched by
 * store id against the subscription, then bank packs, then event offers, then discount offers, and
 * only the first match is handled. Bank packs and discount offers pay currency, and event offers
 * hand out items by bonus type. Every currency grant goes through GiveCurrency, which credits
 * CurrencyModel and then raises CurrencyPurchased. An id that matches nothing is only logged.
 */
using System;
using System.Linq;
using Assets.Scripts.UI;
using DRARITEC.Patrol.Customization;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.TimeManagement;
using UnityDI;
using UnityEngine;
using TradeCurrencyType = DRARITEC.Patrol.Trade.CurrencyType;

namespace DRARITEC.Patrol.Purchases
{
    /// <summary>
    /// Starts the store and gives the player what each completed purchase buys: a bank pack's
    /// currency (with its bonus on the first purchase), an offer's contents, or the subscription.
    /// </summary>
    public class PurchaseProcessor
    {
        public event Action<TradeCurrencyType, int> CurrencyPurchased = (type, count) => { };
        public event Action<string> SubscriptionPurchased = storeId => { };

        [Dependency]
        public IInAppPurchases InAppPurchases { private get; set; }

        [Dependency]
        public BankModel BankModel { private get; set; }

        [Dependency]
        public CurrencyModel CurrencyModel { private get; set; }

        [Dependency]
        public IPlayerItemsModel PlayerItemsModel { private get; set; }

        [Dependency]
        public IAtticMediator AtticMediator { private get; set; }

        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { private get; set; }

        private bool _isInited;

        /// <summary>
        /// Listens to purchases before the store starts, so none completed during start-up is
        /// missed.
        /// </summary>
        public void Init()
        {
            // A second Init would subscribe the handler again, so every purchase would be granted
            // twice.
            if (_isInited)
                return;

            _isInited = true;
            InAppPurchases.PurchaseProcessCompleted += OnPurchaseProcessCompleted;
            InAppPurchases.Init();
        }

        private void OnPurchaseProcessCompleted(PurchaseResult result, string storeId)
        {
            // Failed or cancelled purchases grant nothing.
            if (result != PurchaseResult.Succeeded)
                return;

            var subscription = InAppPurchases.SubscribitionData;
            // The subscription is only announced through SubscriptionPurchased; nothing is
            // credited here.
            if (subscription != null && subscription.StoreId == storeId)
            {
                SubscriptionPurchased(storeId);
                return;
            }

            var bankPack = InAppPurchases.ProductInfos.FirstOrDefault(x => x.StoreId == storeId);
            if (bankPack != null)
            {
                var count = bankPack.CurrencyCount;
                // The bonus check comes before the purchase date is recorded below. For example, a
                // pack of 100 with a first-buy bonus of 20 gives 120 while BankModel reports it as
                // not bought, and 100 after that.
                if (!BankModel.IsItemWereBought(storeId))
                {
                    count += bankPack.AdditionalCurrencyFirstBuy;
                }
                BankModel.SetBankItemDate(storeId, CurrentTimeProvider.CurrentTimeUtc);
                GiveCurrency(ToTradeCurrency(bankPack.CurrencyType), count);
                return;
            }

            var eventOffer = InAppPurchases.EventOffers.FirstOrDefault(x => x.StoreId == storeId);
            if (eventOffer != null)
            {
                // An offer's items are granted one after another, each by its bonus type.
                foreach (var item in eventOffer.ItemsReceivedIfBuy)
                {
                    GiveItem(item);
                }
                return;
            }

            // A discount offer sells its linked bank pack's currency, without the first-buy bonus.
            var discountOffer = InAppPurchases.DiscountOffers.FirstOrDefault(x => x.StoreId == storeId);
            if (discountOffer != null)
            {
                var linkedPack = InAppPurchases.ProductInfos.FirstOrDefault(x => x.StoreId == discountOffer.BankPackStoreId);
                if (linkedPack != null)
                {
                    GiveCurrency(ToTradeCurrency(linkedPack.CurrencyType), linkedPack.CurrencyCount);
                }
                else
                {
                    Debug.LogError("Can't find bank pack " + discountOffer.BankPackStoreId + " of offer " + storeId);
                }
                return;
            }

            Debug.LogError("Purchase of unknown product " + storeId);
        }

        private void GiveItem(ReceivedItem item)
        {
            switch (item.OfferBonusType)
            {
                case BonusType.Hard:
                    GiveCurrency(TradeCurrencyType.Hard, item.Count);
                    break;
                case BonusType.Soft:
                    GiveCurrency(TradeCurrencyType.Soft, item.Count);
                    break;
                case BonusType.IncreaseInventory:
                    // With isStoreOn false the slots are added free of charge, item.Count of them,
                    // and no pending collectible is collected.
                    PlayerItemsModel.IncreaseInventoryCapacity(item.Count, false, false);
                    break;
                case BonusType.Custom:
                    // Attic decor goes to the attic storage, delivered at once.
                    for (var i = 0; i < item.Count; i++)
                    {
                        // Count is the number of copies, so one decor piece is delivered per unit.
                        AtticMediator.ReceiveItemAfterBuy(item.CollectItemId, CurrentTimeProvider.CurrentTimeUtc, true);
                    }
                    break;
                default:
                    // A paid item is added even to a full inventory.
                    if (PlayerItemsModel.Inventory.CanAdd(item.CollectItemId))
                    {
                        PlayerItemsModel.Inventory.Add(item.CollectItemId, item.Count);
                    }
                    else
                    {
                        // SpecialAdd is used only when CanAdd refuses, so the paid items still
                        // arrive.
                        PlayerItemsModel.Inventory.SpecialAdd(item.CollectItemId, item.Count);
                    }
                    break;
            }
        }

        private void GiveCurrency(TradeCurrencyType currencyType, int count)
        {
            // Listeners of CurrencyPurchased run after the amount, bonus included, has been
            // credited.
            CurrencyModel.GainCurrency(count, currencyType);
            CurrencyPurchased(currencyType, count);
        }

        private static TradeCurrencyType ToTradeCurrency(CurrencyType currencyType)
        {
            // Any currency type other than Hard maps to Soft.
            return currencyType == CurrencyType.Hard ? TradeCurrencyType.Hard : TradeCurrencyType.Soft;
        }
    }
}

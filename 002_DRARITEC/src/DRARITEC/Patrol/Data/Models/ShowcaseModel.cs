/*
 * Handles showcase stock and the buying and selling of items for soft currency. A showcase's stock
 * is created lazily: the first GetWares call copies its definition from ShowcaseDB into the save
 * state, and later calls return that saved dictionary. The showcase Buy works only on states
 * created this way; it pays the discounted price through TradeModel, then lowers the stock and
 * credits DiscountModel. The other Buy and Sell ignore showcases and move currency and inventory
 * directly, using the item's Tradable price, adjusted by star count when selling.
 */
using System.Linq;
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.Trade;
using UnityEngine;
using UnityDI;

namespace DRARITEC.Patrol.Data.Models
{
    public class ShowcaseModel : IDependent
    {
        [Dependency]
        public ISaveController SaveController { private get; set; }
        [Dependency]
        public ShowcaseDB ShowcaseDB { private get; set; }
        [Dependency]
        public ItemDB ItemDB { private get; set; }
        [Dependency]
        public IPlayerItemsModel PlayerItemsModel { private get; set; }
        [Dependency]
        public CurrencyModel CurrencyModel { private get; set; }
        [Dependency]
        public DiscountModel DiscountModel { private get; set; }
        [Dependency]
        public TradeHelper TradeHelper { private get; set; }
        [Dependency]
        public ProjectSettingsDB ProjectSettingsDB { private get; set; }
        [Dependency]
        public TradeModel TradeModel { private get; set; }

        /// <summary>
        /// This is the same list as the save state's, so stock changes are written into
        /// SaveController.GameState.
        /// </summary>
        private List<ShowcaseState> _showcaseStates;


        public void OnInjected()
        {
            _showcaseStates = SaveController.GameState.ShowcaseStates;
        }

        public Dictionary<string, int> GetWares(string showcaseID)
        {
            var result = new Dictionary<string, int>();
            var state = _showcaseStates.FirstOrDefault(x => x.ID == showcaseID);
            if (state != null)
            {
                // The saved dictionary itself is returned, so a caller that changes it changes the
                // stock.
                result = state.Wares;
            }
            else
            {
                state = new ShowcaseState { ID = showcaseID };
                var showcaseDefinition = ShowcaseDB.Showcases.FirstOrDefault(x => x.ID == showcaseID);
                if (showcaseDefinition == null)
                {
                    Debug.LogError("Can't find showcase with ID=" + showcaseID + " in both state and DB!");
                    return result;
                }
                // Pruning happens in place, so invalid entries are removed from the definition's
                // own dictionary before it is copied into the new state.
                ValidateWares(showcaseDefinition.Wares);
                result = new Dictionary<string, int>(showcaseDefinition.Wares);
                state.Wares = result;
                _showcaseStates.Add(state);
            }
            // Also runs on saved stock, so an entry sold down to 0 by CheckShowcaseItemState is
            // dropped here on the next call.
            ValidateWares(result);
            return result;
        }

        /// <summary>
        /// Charges Tradable.Price times quantity in soft currency; for a price of 25 and a quantity
        /// of 3 that is 75. Currency is spent before the items are added.
        /// </summary>
        public void Buy(string itemID, int quantity)
        {
            if (PlayerItemsModel.Inventory.CanAdd(itemID) == false)
            {
                Debug.LogError("Can't add item to inventory!");
                return;
            }
            Item item = ItemDB.GetById(itemID);
            if (string.IsNullOrEmpty(item.Id))
            {
                Debug.LogError("Can't find ware with ID=" + itemID + " in items database!");
                return;
            }
            Tradable tradable = item.GetComponent<Tradable>();
            if (tradable == null)
            {
                Debug.LogError("Ware with ID=" + itemID + " is not tradable!");
                return;
            }
            int price = tradable.Price * quantity;
            if (CurrencyModel.CheckIfHasEnoughCurrency(price, CurrencyType.Soft) == false)
            {
                Debug.LogError("Not enough currency soft!");
                return;
            }
            CurrencyModel.SpendCurrency(price, CurrencyType.Soft);
            PlayerItemsModel.Inventory.Add(itemID, quantity);
        }

        /// <summary>
        /// Buys through TradeModel at the showcase's discounted price, then lowers the stock and
        /// credits the discount progress with what was paid.
        /// </summary>
        public bool Buy(string showcaseID, string itemID, int quantity)
        {
            // A showcase has a state only after GetWares has been called for it; before that, this
            // Buy fails.
            var state = _showcaseStates.FirstOrDefault(x => x.ID == showcaseID);
            if (state == null)
            {
                Debug.LogError("Can't find showcase with ID=" + showcaseID);
                return false;
            }
            if (state.Wares.All(x => x.Key != itemID))
            {
                Debug.LogError("Showcase with ID=" + showcaseID + " contains no ware with ID=" + itemID);
                return false;
            }
            // With 2 in stock, asking for 3 fails here, before any payment.
            if (state.Wares.First(x => x.Key == itemID).Value < quantity)
            {
                Debug.LogError("Showcase contains less than requested quantity!");
                return false;
            }

            int price = TradeHelper.GetDiscountedBuyPrice(showcaseID, itemID) * quantity;
            if (!TradeModel.TryBuy(itemID, quantity, false, false, price))
            {
                return false;
            }
            // Stock is reduced only after TryBuy succeeds, so a failed purchase leaves it
            // unchanged.
            CheckShowcaseItemState(showcaseID, itemID, quantity);
            DiscountModel.SpendCurrencySoft(showcaseID, price);
            return true;
        }

        public void Sell(string itemID, int quantity)
        {
            Item item = ItemDB.GetById(itemID);
            if (string.IsNullOrEmpty(item.Id))
            {
                Debug.LogError("Can't find ware with ID=" + itemID + " in items database!");
                return;
            }
            var tradableComponent = item.GetComponent<Tradable>();
            if (tradableComponent == null)
            {
                Debug.LogError("Ware with ID=" + itemID + " is not tradable!");
                return;
            }
            if (tradableComponent.IsSellable == false)
            {
                Debug.LogError("Ware with ID=" + itemID + " is not sellable!");
                return;
            }
            if (PlayerItemsModel.Inventory.CanRemove(itemID, quantity) == false)
            {
                Debug.LogError("Inventory has no items with ID=" + itemID + " or it's quantity is less than " + quantity);
                return;
            }

            int basePrice = tradableComponent.Price;
            int starsCount = item.GetStarsIfExists();
            // The star count indexes StarsPriceMod, and the unit price is rounded up: a base of 10
            // with a modifier of 1.25 gives 12.5, so 13 per unit and 26 for two.
            int unitPrice = Mathf.CeilToInt(basePrice * ProjectSettingsDB.StarsPriceMod[starsCount]);
            int price = unitPrice * quantity;
            // Currency is credited before the items are removed; both happen only after every
            // check above has passed.
            CurrencyModel.GainCurrency(price, CurrencyType.Soft);
            PlayerItemsModel.Inventory.Remove(item.Id, quantity);
        }

        /// <summary>
        /// Collects the IDs of entries whose quantity is 0 or less, that are missing from ItemDB or
        /// that are not Tradable, then removes them after the loop, since a dictionary cannot be
        /// changed while it is being enumerated.
        /// </summary>
        private void ValidateWares(IDictionary<string, int> wares)
        {
            var incorrectWares = new List<string>();
            foreach (var pair in wares)
            {
                if (pair.Value <= 0)
                {
                    Debug.LogError("Can't add ware with ID=" + pair.Key + " to showcase because it's quantity is 0 or lesser!");
                    incorrectWares.Add(pair.Key);
                }
                var item = ItemDB.GetById(pair.Key);
                if (string.IsNullOrEmpty(item.Id))
                {
                    Debug.LogError("Can't find ware with ID=" + pair.Key + " in items database!");
                    incorrectWares.Add(pair.Key);
                }
                else if (item.GetComponent<Tradable>() == null)
                {
                    Debug.LogError("Ware with ID=" + pair.Key + " is not tradable!");
                    incorrectWares.Add(pair.Key);
                }
            }
            foreach (var item in incorrectWares)
            {
                wares.Remove(item);
            }
        }

        private void CheckShowcaseItemState(string showcaseID, string itemID, int quantity)
        {
            // Uses First and the indexer because the caller has already checked that both the
            // showcase and the ware exist.
            var state = _showcaseStates.First(x => x.ID == showcaseID);
            state.Wares[itemID] -= quantity;
        }
    }
}

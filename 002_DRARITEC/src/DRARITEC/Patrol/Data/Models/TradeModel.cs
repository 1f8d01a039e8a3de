/*
 * Buys and sells items against the player's currency. TryBuy and TrySell look up the item's
 * Tradable component and validate the request. They then move the currency, raise ItemBought or
 * ItemSold, and only after that place or remove the goods. A bought decor item is delivered to the
 * attic after a delay, an instantly consumable ware goes nowhere, and any other item lands in the
 * inventory. Every failed check logs an error and returns false before any currency or item has
 * moved.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityDI;
using DRARITEC.Patrol.Customization;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.TimeManagement;

namespace DRARITEC.Patrol.Data.Models
{
    public sealed class TradeModel
    {
        public event Action<string, int, int, CurrencyType> ItemBought = (string itemID, int quantity, int totalPrice, CurrencyType currencyType) => { };
        public event Action<string, int, int, CurrencyType> ItemSold = (string itemID, int quantity, int totalPrice, CurrencyType currencyType) => { };

        [Dependency]
        public CurrencyModel CurrencyModel { private get; set; }

        [Dependency]
        public IPlayerItemsModel PlayerItemsModel { private get; set; }

        [Dependency]
        public ItemDB ItemDB { private get; set; }

        [Dependency]
        public ProjectSettingsDB ProjectSettingsDB { private get; set; }

        [Dependency]
        public IAtticMediator AtticMediator { private get; set; }

        [Dependency]
        public TradeHelper TradeHelper { private get; set; }

        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { private get; set; }

        /// <summary>
        /// By default the total is the Tradable price times quantity. For example, a price of 50
        /// with quantity 3 gives 150. A donated purchase switches to hard currency at the hard shop
        /// price times quantity. A non-zero pricefromAttic replaces the total outright and is not
        /// multiplied by quantity.
        /// </summary>
        public bool TryBuy(string itemID, int quantity, bool skipDelivery, bool isDonated, int pricefromAttic = 0)
        {
            var itemPrefab = ItemDB.GetById(itemID);
            // An unknown ID is detected by an empty Id on the returned prefab rather than by a
            // null check.
            if (string.IsNullOrEmpty(itemPrefab.Id))
            {
                Debug.LogError("Can't find item with ID=" + itemID + " in items database!");
                return false;
            }
            var tradable = itemPrefab.GetComponent<Tradable>();
            if (tradable == null)
            {
                Debug.LogError("Item with ID=" + itemID + " is not tradable!");
                return false;
            }
            var type = tradable.CurrencyType;
            var price = tradable.Price * quantity;

            if (isDonated)
            {
                type = CurrencyType.Hard;
                price = TradeHelper.GetHardShopPrice(itemID) * quantity;
            }

            // This override applies after the donation branch, so it also wins for donated
            // purchases.
            if (pricefromAttic != 0)
            {
                price = pricefromAttic;
            }

            // Affordability is checked before inventory room, so a buyer short of currency gets
            // this error even if the inventory is full.
            if (!CurrencyModel.CheckIfHasEnoughCurrency(price, type))
            {
                Debug.LogError("Not enough currency of type " + type);
                return false;
            }

            var decorWare = itemPrefab.GetComponent<DecorComponent>();
            // Decor goes to the attic and instantly consumable wares to no slot; anything else
            // needs room in the inventory before it is paid for.
            var isInstantConsumable = ProjectSettingsDB.InstantConsumableWares.Contains(itemID);
            if (decorWare == null && !isInstantConsumable && !PlayerItemsModel.Inventory.CanAdd(itemID))
            {
                Debug.LogError("Can't add item to inventory!");
                return false;
            }

            // ItemBought fires after payment but before delivery. Handlers therefore see the
            // currency already spent while the goods are not yet in the attic or inventory.
            CurrencyModel.SpendCurrency(price, type);
            ItemBought(itemID, quantity, price, type);

            if (decorWare != null)
            {

                // With skipDelivery the arrival time is the current time. Each unit is scheduled
                // separately, so quantity 2 creates two attic deliveries with the same arrival
                // time.
                var dur = skipDelivery ? 0F : ProjectSettingsDB.DeliveryDuration;
                for (int i = 0; i < quantity; i++)
                {
                    AtticMediator.ReceiveItemAfterBuy(itemID, CurrentTimeProvider.CurrentTimeUtc.AddSeconds(dur), true);
                }
            }
            else if (!isInstantConsumable)
            {
                PlayerItemsModel.Inventory.Add(itemID, quantity);
            }
            return true;
        }

        /// <summary>
        /// The sale price per unit is ceil(Price × SellingMod × StarsPriceMod[stars]), then
        /// multiplied by quantity. For example, price 10, SellingMod 0.5 and a star modifier of 1.3
        /// give ceil(6.5) = 7, and selling 3 units gives 21. Payment uses the item's own currency
        /// type.
        /// </summary>
        public bool TrySell(string itemID, int quantity)
        {
            var itemPrefab = ItemDB.GetById(itemID);
            if (string.IsNullOrEmpty(itemPrefab.Id))
            {
                Debug.LogError("Can't find item with ID=" + itemID + " in items database!");
                return false;
            }
            var tradable = itemPrefab.GetComponent<Tradable>();
            if (tradable == null)
            {
                Debug.LogError("Item with ID=" + itemID + " is not tradable!");
                return false;
            }
            if (!tradable.IsSellable)
            {
                Debug.LogError("Item with ID=" + itemID + " is not sellable!");
                return false;
            }

            var type = tradable.CurrencyType;

            // Removal is checked here, before any currency is gained, so a refused sale changes
            // nothing.
            if (!PlayerItemsModel.Inventory.CanRemove(itemID, quantity))
            {
                Debug.LogError("Inventory has no items with ID=" + itemID + " or it's quantity is less than " + quantity);
                return false;
            }

            var price = tradable.Price;
            var stars = itemPrefab.GetStarsIfExists();
            // The star count is used as an index into StarsPriceMod, so it must be within that
            // array's range.
            var priceWithStars = Mathf.CeilToInt(price * ProjectSettingsDB.SellingMod * ProjectSettingsDB.StarsPriceMod[stars]);

            var totalPrice = priceWithStars * quantity;

            CurrencyModel.GainCurrency(totalPrice, type);

            // Currency is gained and the event raised before the items leave the inventory.
            ItemSold(itemPrefab.Id, quantity, totalPrice, type);

            PlayerItemsModel.Inventory.Remove(itemPrefab.Id, quantity);
            return true;
        }
    }

}

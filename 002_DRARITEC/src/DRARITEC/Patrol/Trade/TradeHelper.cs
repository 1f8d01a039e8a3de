/*
 * Prices and checks trades from item definitions in ItemDB: discounted buy prices, sell prices
 * with star modifiers, hard-currency shop prices, and how many units a balance covers. Failed
 * lookups log an error and return a fallback value (0, false or 1000000) instead of throwing,
 * though GetStars and GetItemPrefab make no such check. Discounts come from DiscountModel per
 * showcase, balances from CurrencyModel, and multipliers from ProjectSettingsDB.
 */
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Items;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Trade
{
    public class TradeHelper
    {
        [Dependency]
        public CurrencyModel CurrencyModel { private get; set; }
        [Dependency]
        public DiscountModel DiscountModel { private get; set; }
        [Dependency]
        public ItemDB ItemDB { private get; set; }
        [Dependency]
        public ProjectSettingsDB ProjectSettingsDB { private get; set; }

        [Dependency]
        public ItemPrefabsDB ItemPrefabsDB { private get; set; }

        public int GetDiscountedBuyPrice(string showcaseID, int basePrice)
        {
            // Subtracts the showcase's discount percent from 100 and rounds up, so base 99 at 25%
            // off gives 74.25, charged as 75.
            return Mathf.CeilToInt(basePrice*(100 - DiscountModel.GetCurrentDiscountPercent(showcaseID))*0.01f);
        }

	    public int GetDiscountedBuyPrice(string showcaseID, string itemID)
        {
            var ware = ItemDB.GetById(itemID);

	        // An item with an empty Id counts as not found.
	        if (string.IsNullOrEmpty(ware.Id))
	        {
	            Debug.LogError("Can't find ware with ID=" + itemID + " in items database!");
	            return 0;
	        }

            var tradableComponent = ware.GetComponent<Tradable>();

	        if (tradableComponent == null)
	        {
	            Debug.LogError("Ware with ID=" + itemID + " is not tradable!");
	            return 0;
	        }

	        // Applies the showcase discount to the Tradable's base Price.
	        return GetDiscountedBuyPrice(showcaseID, tradableComponent.Price);
    }

	    
        public bool CheckIfCanAffordSingleWare(string showcaseID, int basePrice)
        {
            // Always checks soft currency, whatever currency the item is priced in.
            var price = GetDiscountedBuyPrice(showcaseID, basePrice);

            return CurrencyModel.CheckIfHasEnoughCurrency(price, CurrencyType.Soft);
        }
        
        public int GetAffordableQuantity(int wareQuantity, int unitPrice, CurrencyType currencyType)
        {
            var currentCurrency = CurrencyModel.GetCurrentCurrency(currencyType);

            // Whole units the balance covers, clamped to the stock: a balance of 250 at unit price
            // 60 gives 4, then 3 if only 3 are offered.
            var quantity = Mathf.FloorToInt(currentCurrency/(float) unitPrice);
            return Mathf.Clamp(quantity, 0, wareQuantity);
        }

        public bool CheckIfIsSellable(string itemID)
        {
            var ware = ItemDB.GetById(itemID);

            if (string.IsNullOrEmpty(ware.Id))
            {
                Debug.LogError("Can't find ware with ID=" + itemID + " in items database!");
                return false;
            }

            var tradableComponent = ware.GetComponent<Tradable>();

            if (tradableComponent == null)
            {
                // An item without a Tradable component is not sellable, and unlike a missing item,
                // this case logs nothing.
                return false;
            }

            if (!tradableComponent.IsSellable)
            {
                return false;
            }

            return true;
        }

        public bool CheckIfIsCollectable(string itemID)
        {
            var ware = ItemDB.GetById(itemID);

            if (string.IsNullOrEmpty(ware.Id))
            {
                Debug.LogError("Can't find ware with ID=" + itemID + " in items database!");
                return false;
            }

            // An item is collectable if it has either a FamiliarComponent or a PlantComponent.
            if (ware.GetComponent<FamiliarComponent>() != null) { return true;}
            if (ware.GetComponent<PlantComponent>() != null) { return true; }

            return false;
        }


        public int GetSellPrice(string itemID)
        {
            int sellPrice = 0;

            var ware = ItemDB.GetById(itemID);

            if (string.IsNullOrEmpty(ware.Id))
            {
                Debug.LogError("Can't find ware with ID=" + itemID + " in items database!");
                return sellPrice;
            }
            
            // Passing this check also ensures that the Tradable component read below exists.
            if (!CheckIfIsSellable(itemID))
            {
                Debug.LogError("Trying to get sell price of not sellable item with ID=" + itemID);
                return sellPrice;
            }

            var cost = ware.GetComponent<Tradable>().Price;
            var stars = GetStars(itemID);

            // What TradeModel.TrySell pays per unit. The star count indexes StarsPriceMod directly,
            // so the array must cover every star value. For example, cost 20, SellingMod 0.5 and a
            // modifier of 1.25 give 13.
            sellPrice = Mathf.CeilToInt(cost*ProjectSettingsDB.SellingMod*ProjectSettingsDB.StarsPriceMod[stars]);
			
			return sellPrice;
        }

        public int GetHardShopPrice(string itemID)
        {
            var ware = ItemDB.GetById(itemID);

            if (string.IsNullOrEmpty(ware.Id))
            {
                Debug.LogError("Can't find ware with ID=" + itemID + " in items database!");
                // Failures here return 1000000, not 0 as the buy price does.
                return 1000000;
            }

            var tradableComponent = ware.GetComponent<Tradable>();

            if (tradableComponent == null)
            {
                Debug.LogError("Ware with ID=" + itemID + " is not tradable!");
                return 1000000;
            }

            // Uses the first exchange-rate entry whose currency matches the item's.
            var exchangeRate = ProjectSettingsDB.CurrencyExchangeRateDefinition.FirstOrDefault(x => x.CurrencyType == tradableComponent.CurrencyType);

            if (exchangeRate == null)
            {
                Debug.LogError("Can't find exhange rate data for "+ tradableComponent.CurrencyType);
                return 1000000;
            }

            // Base price times the rate to hard currency times the shop multiplier, rounded up: 50
            // × 0.1 × 1.5 = 7.5, which gives 8.
            var resultCost = tradableComponent.Price * exchangeRate.RateToHard * ProjectSettingsDB.HardShopMod;

            return Mathf.CeilToInt(resultCost);
        }


        public int GetStars(string itemID)
        {
            var ware = ItemDB.GetById(itemID);
            // No not-found check is made here, unlike in the other lookups.
            var starsIfExists = ware.GetStarsIfExists();
            return starsIfExists;
        }

        public GameObject GetItemPrefab(string itemID)
        {
            return ItemPrefabsDB.GetPrefab(itemID);
        }
    }
}

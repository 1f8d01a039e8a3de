/*
 * Tracks each shop's upgrade level and invested points in the saved game state, and raises levels
 * from those investments. On injection it binds to the save's shop list and adds a state for every
 * shop in the upgrade definitions that lacks one. It then runs a level check for each shop.
 * Investments only add up points; the level catches up in UpdateShopLevelIfRequired, which acts at
 * most once per refresh period. Every level change, forced or earned, is announced through
 * ShopUpgradeComplete.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.TimeManagement;
using UnityEngine;
using UnityDI;

namespace DRARITEC.Patrol.Data.Models
{
    public class ShopsModel : IDependent
    {
        [Dependency]
        public ISaveController SaveController { private get; set; }
        [Dependency]
        public ProjectSettingsDB ProjectSettingsDB { private get; set; }
        [Dependency]
        public ShopsDB ShopsDB { private get; set; }
        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { private get; set; }

        /// <summary>
        /// Starts as an empty lambda, so it can be invoked with no subscribers and needs no null
        /// check.
        /// </summary>
        public Action<ShopID> ShopUpgradeComplete = (x) => { };

        /// <summary>
        /// This is the same list instance as the save state's, so changes here land in
        /// SaveController.GameState directly.
        /// </summary>
        private List<ShopState> _shopStates;


        public void OnInjected()
        {
            _shopStates = SaveController.GameState.ShopStates;

            // Runs before the loop so that shops added to the definitions since the last save also
            // get their level checked.
            UpdateShopStates();

            foreach (var shopState in _shopStates)
            {
                UpdateShopLevelIfRequired(shopState.ID);
            }
        }

        public void ForceIncreaseShopLevel(ShopID id)
        {
            var shopState = _shopStates.FirstOrDefault(x => x.ID == id);
            if (shopState != null)
            {
                var shopUpgradeDefinition = ShopsDB.GetShopUpgradesData(id);
                int currentLevel = shopState.Level;
                // The top level is the last index of the threshold array; with three thresholds
                // the levels run from 0 to 2.
                int maxLevel = shopUpgradeDefinition.UpgradeInvestmentRequiredCurrencyHard.Length - 1;
                if (currentLevel < maxLevel)
                {
                    shopState.Level += 1;
                    ShopUpgradeComplete(id);
                }
            }
        }

        public void ForceDecreaseShopLevel(ShopID id)
        {
            var shopState = _shopStates.FirstOrDefault(x => x.ID == id);
            if (shopState != null)
            {
                int currentLevel = shopState.Level;
                if (currentLevel > 0)
                {
                    shopState.Level -= 1;
                    ShopUpgradeComplete(id);
                }
            }
        }
        public int GetShopLevel(ShopID shopID)
        {
            var shopState = _shopStates.FirstOrDefault(x => x.ID == shopID);
            if (shopState == null)
            {
                Debug.LogError("Can't find saved state for shop with ID=" + shopID);
                return 0;
            }
            return shopState.Level;
        }

        public void UpdateShopLevelIfRequired(ShopID shopID)
        {
            var shopUpgradeDefinition = ShopsDB.GetShopUpgradesData(shopID);
            if (shopUpgradeDefinition == null)
            {
                return;
            }
            var shopState = _shopStates.FirstOrDefault(x => x.ID == shopID);
            if (shopState == null)
            {
                Debug.LogError("Can't find saved state for shop with ID=" + shopID);
                return;
            }
            // Before the stored refresh time nothing is recomputed, so a level can rise at most
            // once per period however often this is called.
            if (CurrentTimeProvider.CurrentTimeUtc < shopState.NextRefreshDateTime)
            {
                return;
            }
            // The next check is tomorrow at SlotsRefreshHourUtc: at 15:00 UTC with a refresh hour
            // of 4, it becomes 04:00 UTC the next day.
            shopState.NextRefreshDateTime = CurrentTimeProvider.CurrentTimeUtc.Date.AddDays(1f).AddHours(ProjectSettingsDB.SlotsRefreshHourUtc);
            int requiredShopLevel = 0;
            // Keeps the last index whose threshold InvestedTotal reaches; with thresholds [0, 100,
            // 300] and 150 invested, the level is 1.
            for (int i = 0; i < shopUpgradeDefinition.UpgradeInvestmentRequiredCurrencyHard.Length; i++)
            {
                if (shopState.InvestedTotal >= shopUpgradeDefinition.UpgradeInvestmentRequiredCurrencyHard[i])
                {
                    requiredShopLevel = i;
                }
            }
            // Only raises the level, so a level set higher by ForceIncreaseShopLevel is kept.
            if (requiredShopLevel > shopState.Level)
            {
                shopState.Level = requiredShopLevel;
                ShopUpgradeComplete(shopState.ID);
            }
        }

        public void InvestCurrency(ShopID shopID, int quantity, CurrencyType currencyType)
        {
            var shopState = _shopStates.FirstOrDefault(x => x.ID == shopID);
            if (shopState == null)
            {
                Debug.LogError("Can't find saved state for shop with ID=" + shopID);
                return;
            }
            if (quantity <= 0)
            {
                Debug.LogError("Can't invest 0 or less currency of type " + currencyType);
                return;
            }
            var exchangeRate = ProjectSettingsDB.CurrencyExchangeRateDefinition.FirstOrDefault(x => x.CurrencyType == currencyType);
            if (exchangeRate == null)
            {
                Debug.LogError("Can't find investment rate info for currency of type " + currencyType);
                return;
            }
            // Converted points are floored: 7 units at a rate of 0.1 gives 0.7, which adds no
            // points, so small amounts of a low-rate currency count for nothing.
            int investmentPoints = Mathf.FloorToInt(quantity * exchangeRate.RateToHard);
            shopState.InvestedTotal += investmentPoints;
        }

        private void UpdateShopStates()
        {
            // Existing states are kept as they are; only shops with no state get a fresh one.
            foreach (var shopUpgradeDefinition in ShopsDB.ShopUpgradeDefinitions)
            {
                if (_shopStates.All(x => x.ID != shopUpgradeDefinition.ShopID))
                {
                    _shopStates.Add(new ShopState { ID = shopUpgradeDefinition.ShopID });
                }
            }
        }
    }
}

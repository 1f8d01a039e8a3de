/*
 * Turns currency-related model and purchase events into statistic events sent through the
 * StatisticsService given to Init. Init stores that service, subscribes a handler to each of six
 * events and at once reports the current soft-currency total; Dispose removes the same six
 * handlers. Each handler builds a fresh string dictionary from its arguments and passes it, with a
 * fixed event name, to StatisticsService.LogEvent. The injected properties must be set before
 * Init, which uses them directly.
 */
namespace DRARITEC.Patrol.Statistics
{
    using global::System;
    using global::System.Collections.Generic;
    using Data.Definition;
    using Data.Models;
    using Purchases;
    using Trade;
    using CurrencyType = Trade.CurrencyType;
    using UnityDI;

    public sealed class CurrencySoftStatsGatherer : IStatisticsGatherer {
        private const string Category = "currency_soft";

        /// <summary>
        /// Event name for the balance report sent by OnLogin.
        /// </summary>
        private const string ActionReport = "Login";
        private const string ActionGained = "gained";
        private const string ActionSpent = "spent";
        private StatisticsService _context;

        [Dependency]
        public CurrencyModel CurrencyModel { private get; set; }

        [Dependency]
        public TradeModel TradeModel { private get; set; }

        [Dependency]
        public DailyQuestModel DailyQuestModel { private get; set; }

        [Dependency]
        public UnlocksModel UnlocksModel { private get; set; }

        [Dependency]
        public LocationUpgradesModel LocationUpgradesModel { private get; set; }

        [Dependency]
        public PurchaseProcessor PurchaseProcessor { private get; set; }

        /// <summary>
        /// _context is set before OnLogin runs because OnLogin logs through it.
        /// </summary>
        public void Init(StatisticsService context) {
            _context = context;

            TradeModel.ItemBought += OnItemBought;
            TradeModel.ItemSold += OnItemSold;

            DailyQuestModel.DailyQuestCurrencySoftGain += OnDailyQuestComplete;
            UnlocksModel.CurrencySoftSpent += OnUnlockStarted;
            LocationUpgradesModel.CurrencySoftSpent += OnLocationUpgradeStarted;

            PurchaseProcessor.CurrencyPurchased += OnCurrencyPurchased;

            // Reports the soft-currency total once per Init call; a balance of 150 is sent as
            // total_quantity "150".
            OnLogin();
        }

        public void Dispose() {
            TradeModel.ItemBought -= OnItemBought;
            TradeModel.ItemSold -= OnItemSold;

            DailyQuestModel.DailyQuestCurrencySoftGain -= OnDailyQuestComplete;
            UnlocksModel.CurrencySoftSpent -= OnUnlockStarted;
            LocationUpgradesModel.CurrencySoftSpent -= OnLocationUpgradeStarted;
            PurchaseProcessor.CurrencyPurchased -= OnCurrencyPurchased;
        }

        private void OnLogin()
        {
            var values = new Dictionary<string, string>();
            values.Add("total_quantity", CurrencyModel.GetCurrentCurrency(CurrencyType.Soft).ToString());
            _context.LogEvent(ActionReport, values);
        }

        /// <summary>
        /// Sends the item id, quantity, total price and currency type as strings under Item_Sold;
        /// OnItemBought does the same with item_bought keys under Item_Bought.
        /// </summary>
        private void OnItemSold(string itemID, int quantity, int totalPrice, CurrencyType currencyType)
        {
            var values = new Dictionary<string, string>();
            values.Add("item_sold", itemID);
            values.Add("item_sold_quantity", quantity.ToString());
            values.Add("item_sold_totalPrice", totalPrice.ToString());
            values.Add("item_sold_currencyType", currencyType.ToString());

            _context.LogEvent("Item_Sold", values);
        }

        private void OnDailyQuestComplete(int quantity)
        {
            var values = new Dictionary<string, string>();
            values.Add("daily_quest_reward", quantity.ToString());

            _context.LogEvent("Daily_Quest_Complete", values);
        }

        private void OnItemBought(string itemID, int quantity, int totalPrice, CurrencyType currencyType)
        {
            var values = new Dictionary<string, string>();
            values.Add("item_bought", itemID);
            values.Add("item_bought_quantity", quantity.ToString());
            values.Add("item_bought_totalPrice", totalPrice.ToString());
            values.Add("item_bought_currencyType", currencyType.ToString());

            _context.LogEvent("Item_Bought", values);
        }

        /// <summary>
        /// This handler, OnLocationUpgradeStarted and OnDailyQuestComplete each send a single
        /// amount under their own key and event name.
        /// </summary>
        private void OnUnlockStarted(int quantity)
        {
            var values = new Dictionary<string, string>();
            values.Add("location_unlock", quantity.ToString());

            _context.LogEvent("Unlocks_Currency_Soft_Spent", values);
        }

        private void OnLocationUpgradeStarted(int quantity)
        {
            var values = new Dictionary<string, string>();
            values.Add("location_upgrade", quantity.ToString());

            _context.LogEvent("Location_Upgrades_Currency_Soft_Spent", values);
        }

        /// <summary>
        /// Only Soft and Hard purchases are reported, each under its own event name and key; any
        /// other currency type sends nothing.
        /// </summary>
        private void OnCurrencyPurchased(Trade.CurrencyType type, int val) {
            if (type == CurrencyType.Soft) {
                _context.LogEvent("Bank_Currency_Soft_Bought",
                    new Dictionary<string, string>() {
                        {"currency_soft", val.ToString()}
                    });
            }
            else if (type == CurrencyType.Hard) {
                _context.LogEvent("Bank_Currency_Hard_Bought",
                    new Dictionary<string, string>() {
                        {"currency_hard", val.ToString()}
                    });
            }
        }
    }
}

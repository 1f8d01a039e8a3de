/*
 * Runs the inventory panel. Initialize spawns the view from a prefab and subscribes to inventory
 * and currency changes; after that, Show and Hide toggle the view together with the HUD currency
 * panel. Whenever the item collection changes, BuildInventory turns each held item ID into an
 * InventoryItem record and hands the list to the view's grid. Capacity or currency changes refresh
 * the counters through UpdateValues. The view's buttons come back here to open the bank, to buy
 * more capacity after a spend alert, or to move to the sell-only shop when a subscription is
 * active. Initialize must run before Show or Hide.
 */
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.Purchases;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.Warning;
using UnityDI;
using UnityEngine;
using Action = System.Action;
using CurrencyType = DRARITEC.Patrol.Trade.CurrencyType;

namespace DRARITEC.Patrol.UI
{
    public class InventoryMediator : IGuiPanel
    {
        /// <summary>
        /// UnityDI fills these through property injection, and the private getters keep most of
        /// them readable only inside the mediator.
        /// </summary>
        [Dependency] public PrefabsProvider PrefabsProvider { private get; set; }
        [Dependency] public CurrencyModel CurrencyModel { private get; set; }
        [Dependency] public IGuiRoot GuiRoot { private get; set; }
        [Dependency] public NGUI.AtlasGenerator.AtlasList AtlasList { private get; set; }
        [Dependency] public ItemDB ItemDB { private get; set; }
        [Dependency] public CollectableGroupsDB CollectableGroupsDB { private get; set; }
        [Dependency] public TradeHelper TradeHelper { private get; set; }
        [Dependency] public IPlayerItemsModel PlayerItemsModel { private get; set; }
        [Dependency] public Shop2DMediator Shop2DMediator { private get; set; }
        [Dependency] public IInAppPurchases InAppPurchases { private get; set; }
        [Dependency] public SubscriptionPurchaseMediator SubscriptionPurchase { private get; set; }
        [Dependency] public DailyQuestModel DailyQuestModel { private get; set; }
        [Dependency] public InventoryIncresable InventoryIncresable { get; set; }
        [Dependency] public AllertHelper AllertHelper { get; set; }
        [Dependency] public RewardMediator RewardMediator { get; set; }
        [Dependency] public HUDMediator HudMediator { get; set; }

        /// <summary>
        /// Created in Initialize; every other method dereferences it, so none of them may run
        /// before Initialize.
        /// </summary>
        private InventoryView _inventoryView;

        public InventoryMediator()
        {
        }

        public GuiPanelID GuiPanelId
        {
            get { return GuiPanelID.Inventory; }
        }

        public void Show()
        {
            _inventoryView.gameObject.SetActive(true);

            // The counters and grid are rebuilt on every Show, so the panel does not rely only on
            // events received while it was hidden.
            UpdateValues();
            BuildInventory();
            // The sell button appears when either a subscription or daily quests are active, but
            // OnSellButtonClick still requires a subscription, so with only daily quests active a
            // click leads to the subscription offer.
            _inventoryView.EnableSellButton(InAppPurchases.IsSubscriptionActive || DailyQuestModel.IsDailyQuestsActive());
            _inventoryView.SetHardChestState(DailyQuestModel.CanGetHardReward);
            HudMediator.SetCurrencyPanelState(true);
        }

        public void Hide()
        {
            _inventoryView.gameObject.SetActive(false);
            HudMediator.SetCurrencyPanelState(false);
        }

        public void Initialize(Transform uiRoot)
        {
            _inventoryView = NGUITools
                .AddChild(uiRoot.gameObject, PrefabsProvider.Inventory.Value)
                .GetComponent<InventoryView>();
            _inventoryView.Initialize(
				PrefabsProvider.InventoryItem.Value,
				PrefabsProvider.InventoryGridRow.Value);

            // These subscriptions last for the mediator's lifetime and also fire while the panel
            // is hidden, so the grid is rebuilt on every collection change.
            PlayerItemsModel.Inventory.OnCollectionChanged += BuildInventory;
            PlayerItemsModel.Inventory.OnCapacityChanged += UpdateValues;
            CurrencyModel.DataUpdated += UpdateCurrency;

            // Closing from the view goes through the same Hide as GuiRoot, so the HUD currency
            // panel is switched off either way.
            _inventoryView.CloseButtonClicked	+= Hide;
            _inventoryView.BankButtonClicked	+= OnBankButtonClick;
            _inventoryView.SellButtonClicked	+= OnSellButtonClick;
            _inventoryView.IncreaseButtonClicked	+= OnIncreaseButtonClick;
        }

        private void UpdateCurrency(CurrencyType currencyType)
        {
            // The changed currency type is ignored; any currency event refreshes all counters at
            // once.
            UpdateValues();
        }

        private void UpdateValues()
        {
            var currencySoft = CurrencyModel.GetCurrentCurrency(CurrencyType.Soft);
            var currencyHard = CurrencyModel.GetCurrentCurrency(CurrencyType.Hard);
            var currentStacks = PlayerItemsModel.Inventory.StacksCount;
            var increasePrice = PlayerItemsModel.GetPriceToIncreaseCapacity;
            var maxStacks = PlayerItemsModel.Inventory.Capacity;
            _inventoryView.UpdateValues(currencySoft, currencyHard, currentStacks, maxStacks, increasePrice);
        }

        private void OnBankButtonClick()
        {
            GuiRoot.Show(GuiPanelID.Bank);
        }

        private void OnIncreaseButtonClick()
        {
            // Capacity changes only if the player confirms the spend alert.
            AllertHelper.ShowSpendAllert(()=> 
            {
	            // Capacity is compared before and after the call, so the reward popup appears only
	            // when the increase took effect: going from 24 to 32 shows a reward of 8, while a
	            // capacity left at 24 shows nothing.
	            var oldCap = PlayerItemsModel.Inventory.Capacity;
                PlayerItemsModel.IncreaseInventoryCapacity(8, true, false);
	            UpdateValues();
	            var newCap = PlayerItemsModel.Inventory.Capacity;
                if(oldCap != newCap)
	            {
		            Dictionary<string,int> rewardItems = new Dictionary<string,int>{
						{"IncreaseInventory", 8}
					};
		            RewardMediator.InitReward(rewardItems);
	            }
            });
        }

        private void OnSellButtonClick()
        {
            // Without a subscription the inventory stays open and the subscription offer is shown
            // on top of it.
            if (!InAppPurchases.IsSubscriptionActive)
            {
                SubscriptionPurchase.Show();
                return;
            }

            // The inventory hides itself only after handing over to the sell-only shop.
            Shop2DMediator.ShowSellOnly();
            Hide();
        }

        private void BuildInventory()
        {
            var list = new List<InventoryItem>();
            // One InventoryItem is built per item ID the inventory reports, in that order, which
            // is also the grid order.
            var inventoryLists = PlayerItemsModel.Inventory.GetInventoryIdsExist();
            foreach (var item in inventoryLists)
            {
                var view = new InventoryItem();
                view.ID = item;
                // Items with no collectible group keep the default CollectibleGroupType of a new
                // InventoryItem.
                var group = CollectableGroupsDB.GetByItemID(item);
                if (group != null)
                {
                    view.CollectibleGroupType = group.GroupType;
                }                
                view.Stars = TradeHelper.GetStars(item);
                view.Quantity = PlayerItemsModel.Inventory.GetQuantity(item);
                view.IsCollectable = TradeHelper.CheckIfIsCollectable(item);
                view.TextureName = ItemDB.GetById(item).GetTextureName();
                list.Add(view);
            }
            // The view clears its previous grid before laying out this list.
            _inventoryView.BuildGrid(list, AtlasList);
        }
    }
}

/*
 * Controls the 2D shop panel. It creates the view once, keeps the panel in buy or sell mode, and
 * rebuilds the ware list from showcase stock or from the player's inventory when currency,
 * discount or inventory data change. A clicked ware goes through a confirmation transaction, and
 * the confirmation ends in either a showcase purchase or a sale through the trade model.
 * Initialize must run before Show or ShowSellOnly, because both use the view it creates. Sell-only
 * mode locks the panel into selling and hides the discount panel; normal mode lets the switch
 * button toggle between buying and selling.
 */
using DRARITEC.Patrol.Data;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI;
using DRARITEC.Patrol.Warning;
using NGUI.AtlasGenerator;
using System.Collections.Generic;
using System.Linq;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class Shop2DMediator : IGuiPanel
    {
        #region - Dependency Fields -

        /// <summary>
        /// Dependencies are supplied from outside through the public setters marked [Dependency].
        /// The private getters mean only this class reads them.
        /// </summary>
        [Dependency] public PrefabsProvider PrefabsProvider { private get; set; }
        [Dependency] public CurrencyModel CurrencyModel { private get; set; }
        [Dependency] public DiscountModel DiscountModel { private get; set; }
        [Dependency] public ShowcaseModel ShowcaseModel { private get; set; }
        [Dependency] public AtlasList AtlasList { private get; set; }
        [Dependency] public ItemDB ItemDB { private get; set; }
        [Dependency] public IPlayerItemsModel PlayerItemsModel { private get; set; }
        [Dependency] public TradeHelper TradeHelper { private get; set; }
        [Dependency] public ShopTransactionMediator ShopTransactionMediator { private get; set; }
        [Dependency] public TradeModel TradeModel { private get; set; }
        [Dependency] public BankMediator BankMediator { private get; set; }
        [Dependency] public AllertHelper AllertHelper { private get; set; }
        [Dependency] public QuestsModel QuestsModel { private get; set; }
        [Dependency] public CollectableGroupsDB CollectableGroupsDB { private get; set; }
        [Dependency] public IGuiRoot GuiRoot { private get; set; }

        #endregion

        private Shop2DView _shop2DView;
        /// <summary>
        /// This is empty in sell-only mode, which makes OnDataUpdated skip the discount block.
        /// </summary>
        private string _showcaseID;
        /// <summary>
        /// Read when the list is built and when a transaction starts. It decides whether wares come
        /// from the showcase or the inventory, and whether the transaction is a buy or a sell.
        /// </summary>
        private bool _isInBuyMode;
        /// <summary>
        /// When true, the mode switch button does nothing.
        /// </summary>
        private bool _isSellModeOnly;

        #region - IGuiPanel -

        public GuiPanelID GuiPanelId { get { return GuiPanelID.Shop2D; } }

        /// <summary>
        /// Every Show starts in buy mode, whatever mode was active before.
        /// </summary>
        public void Show()
        {
            _isSellModeOnly = false;
            _isInBuyMode = true;
            // The showcase to open is passed through the root's shared string (Shop2DController).
            _showcaseID = GuiRoot.StringTemp;
            _shop2DView.gameObject.SetActive(true);
            OnDataUpdated();
        }

        /// <summary>
        /// The showcase ID is cleared here, so no discount values are requested while selling only.
        /// </summary>
        public void ShowSellOnly()
        {
            _showcaseID = string.Empty;
            _isSellModeOnly = true;
            _isInBuyMode = false;

            _shop2DView.gameObject.SetActive(true);
            OnDataUpdated();
        }

        public void Hide()
        {
            _shop2DView.gameObject.SetActive(false);
        }

        /// <summary>
        /// The view and every subscription are set up once, here. The data handlers rebuild the
        /// list whether or not the panel is currently shown.
        /// </summary>
        public void Initialize(Transform uiRoot)
        {
            _shop2DView = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.Shop2D.Value).GetComponent<Shop2DView>();
            _shop2DView.Initialize(PrefabsProvider.Shop2DWare.Value, PrefabsProvider.Shop2DGridRow.Value);
            _shop2DView.gameObject.name = PrefabsProvider.Shop2D.Value.name;
            _shop2DView.CloseButtonClicked += Hide;
            _shop2DView.BankButtonClicked += OnBankButtonClick;
            _shop2DView.SwitchShopModeButtonClicked += OnSwitchShopModeButtonClick;

            CurrencyModel.DataUpdated += CurrencyDataUpdated;
            DiscountModel.DataUpdated += OnDataUpdated;
            PlayerItemsModel.Inventory.OnCollectionChanged += OnDataUpdated;
            _shop2DView.TransactionStarted += OnTransactionStarted;
        }

        private void OnBankButtonClick()
        {
            BankMediator.Show();
        }

        #endregion

        #region - Internal -

        /// <summary>
        /// The currency type is ignored, so a change in any currency refreshes everything.
        /// </summary>
        private void CurrencyDataUpdated(CurrencyType currencyType)
        {
            OnDataUpdated();
        }

        /// <summary>
        /// Currency labels are always updated. Discount figures are updated only for a non-empty
        /// showcase ID. The list is then rebuilt in the current mode.
        /// </summary>
        private void OnDataUpdated()
        {
            int softCurrency = CurrencyModel.GetCurrentCurrency(CurrencyType.Soft);
            int hardCurrency = CurrencyModel.GetCurrentCurrency(CurrencyType.Hard);
            _shop2DView.UpdateCurrencyValues(softCurrency, hardCurrency);

            if (string.IsNullOrEmpty(_showcaseID) == false)
            {
                int currentDiscount = DiscountModel.GetCurrentDiscountPercent(_showcaseID);
                int nextDiscount = DiscountModel.GetNextDiscountPercent(_showcaseID);
                bool isMaxLevel = DiscountModel.GetIfIsMaxLevel(_showcaseID);
                int currentBalance = DiscountModel.GetCurrencySoftSpentTotal(_showcaseID);
                int currentMax = DiscountModel.GetLastCurrencySoftSpentRequirement(_showcaseID);
                int nextMax = DiscountModel.GetNextCurrencySoftSpentRequirement(_showcaseID);
                _shop2DView.UpdateDiscountValues(currentDiscount, nextDiscount, isMaxLevel, currentBalance, currentMax, nextMax);
            }

            BuildShowcase();
        }

        private void OnSwitchShopModeButtonClick()
        {
            if (_isSellModeOnly == false)
            {
                // Toggling only rebuilds the list. Currency and discount labels stay as they are.
                _isInBuyMode = !_isInBuyMode;
                BuildShowcase();
            }

        }

        /// <summary>
        /// A sale needs a warning only when the item's collectible group is named by a Collect-type
        /// quest; in that case the transaction starts only through the alert's callback. For
        /// example, selling an item from a group "X" while some Collect quest lists "X" shows the
        /// alert first. A buy, or a sale of any other item, starts the transaction at once.
        /// </summary>
        private void OnTransactionStarted(ShopWare ware)
        {
            if (_isInBuyMode == false)
            {
                CollectibleGroup cg = CollectableGroupsDB.GetByItemID(ware.ID);

                // When the item belongs to no collectible group no warning is needed and the sale
                // transaction starts directly.
                if (cg != null)
                {
                    // The Where is evaluated lazily and runs only inside the Any below.
                    IEnumerable<IQuest> collectQuests = QuestsModel.Quests.Where(x => x.QuestType == QuestType.Collect);
                    if (collectQuests.Any(quest => quest.CollectibleParams.Any(x => x.CollectItemName == cg.Name)))
                    {
                        AllertHelper.ShowSellQuestItemAlert(cg.LocalizationNameKey, () => StartTransaction(ware));
                    }
                    else
                    {
                        StartTransaction(ware);
                    }
                }
                else
                {
                    StartTransaction(ware);
                }
            }
            else
            {
                StartTransaction(ware);
            }
        }

        /// <summary>
        /// Handlers are added for each transaction, and both confirm and cancel remove both of
        /// them, so the mediator's events never hold more than one pair from this class. The buy or
        /// sell type is fixed from the mode at the moment the transaction starts, and the ware's
        /// own quantity is passed as the limit.
        /// </summary>
        private void StartTransaction(ShopWare ware)
        {
            ShopTransactionMediator.TransactionConfirmed += OnTransactionConfirmed;
            ShopTransactionMediator.TransactionCancelled += OnTransactionCancelled;
            ShopTransactionMediator.StartTransaction(ware, ware.Quantity, _isInBuyMode ? ShopTransactionType.Buy : ShopTransactionType.Sell, false, true);
        }

        private void BuildShowcase()
        {
            // The discount panel is shown in both buy and sell mode, except when the panel is
            // sell-only.
            _shop2DView.SetDiscountPanelVisible(!_isSellModeOnly);

            if (_isInBuyMode == true)
            {
                BuildBuyModeShowcase();
            }
            else
            {
                BuildSellModeShowcase();
            }
        }

        /// <summary>
        /// Makes one ware per showcase entry: the key is the item ID and the value is the stock
        /// quantity. The price is the discounted buy price for this showcase.
        /// </summary>
        private void BuildBuyModeShowcase()
        {
            _shop2DView.SetShopModeLabel(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_BUYING"));

            Dictionary<string, int> pairs = ShowcaseModel.GetWares(_showcaseID);

            List<ShopWare> wares = new List<ShopWare>();
            foreach (KeyValuePair<string, int> pair in pairs)
            {
                ShopWare ware = new ShopWare();

                ware.ID = pair.Key;
                ware.Price = TradeHelper.GetDiscountedBuyPrice(_showcaseID, pair.Key);
                ware.Quantity = pair.Value;
                ware.IsCollectable = TradeHelper.CheckIfIsCollectable(pair.Key);
                ware.Stars = TradeHelper.GetStars(pair.Key);
                ware.TextureName = ItemDB.GetById(pair.Key).GetTextureName();

                wares.Add(ware);
            }

            _shop2DView.BuildGrid(wares, AtlasList);
        }

        /// <summary>
        /// Lists only inventory items that pass the sellable check. Each ware's quantity is the
        /// amount the player owns, and its price is the sell price.
        /// </summary>
        private void BuildSellModeShowcase()
        {
            _shop2DView.SetShopModeLabel(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_SELLING"));
            List<ShopWare> wares = new List<ShopWare>();
            foreach (string id in PlayerItemsModel.Inventory.GetInventoryIdsExist())
            {
                if (TradeHelper.CheckIfIsSellable(id))
                {
                    ShopWare ware = new ShopWare();

                    ware.ID = id;
                    ware.Stars = TradeHelper.GetStars(id);
                    ware.Price = TradeHelper.GetSellPrice(id);
                    ware.Quantity = PlayerItemsModel.Inventory.GetQuantity(id);
                    ware.IsCollectable = TradeHelper.CheckIfIsCollectable(ware.ID);
                    ware.TextureName = ItemDB.GetById(id).GetTextureName();

                    wares.Add(ware);
                }
            }

            _shop2DView.BuildGrid(wares, AtlasList);
        }

        #endregion

        #region - Transaction -

        /// <summary>
        /// Buys go to the showcase model with the current showcase ID, and sells go to the trade
        /// model. This handler does not rebuild the list itself; rebuilding happens only through
        /// the data events subscribed in Initialize or through a mode switch.
        /// </summary>
        private void OnTransactionConfirmed(string itemID, int quantity, ShopTransactionType transactionType)
        {
            ShopTransactionMediator.TransactionConfirmed -= OnTransactionConfirmed;
            ShopTransactionMediator.TransactionCancelled -= OnTransactionCancelled;

            if (transactionType == ShopTransactionType.Buy)
            {
                if (ShowcaseModel.Buy(_showcaseID, itemID, quantity))
                {
                    Debug.Log("Items was bought, start shop update logic!");
                }
            }
            else if (transactionType == ShopTransactionType.Sell)
            {
                if (TradeModel.TrySell(itemID, quantity))
                {
                    Debug.Log("Items was sold, start shop update logic!");
                }
            }
        }

        /// <summary>
        /// Cancelling only removes the handlers, so a later transaction can add them again.
        /// </summary>
        private void OnTransactionCancelled()
        {
            ShopTransactionMediator.TransactionConfirmed -= OnTransactionConfirmed;
            ShopTransactionMediator.TransactionCancelled -= OnTransactionCancelled;
        }

        #endregion
    }
}

/*
 * Drives the buy-or-sell quantity dialog. StartTransaction stores the ware, stock and transaction
 * type, picks the collectible group and currency icon, and opens the view; Show does nothing, so
 * StartTransaction is the only way to display the panel. On confirm, a purchase is checked against
 * the player's currency, which can send the player to the bank or ask for confirmation first.
 * TransactionConfirmed is then raised with the ware ID, quantity and type. Cancel, iterate and
 * completed confirms each raise their event and then call Hide, which clears the stored ware.
 */
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.Warning;
using NGUI.AtlasGenerator;
using System;
using System.Linq;
using UnityDI;
using UnityEngine;
using Action = System.Action;

namespace DRARITEC.Patrol.UI
{
    public class ShopTransactionMediator : IGuiPanel
    {
        [Dependency] public PrefabsProvider PrefabsProvider { private get; set; }
        [Dependency] public ProjectSettingsDB ProjectSettingsDB { private get; set; }
        [Dependency] public AtlasList AtlasList { private get; set; }
        [Dependency] public CollectableGroupsDB CollectableGroupsDB { private get; set; }
        [Dependency] public CurrencyModel CurrencyModel { private get; set; }
        [Dependency] public AllertHelper AllertHelper { private get; set; }
        [Dependency] public TradeHelper TradeHelper { private get; set; }
        [Dependency] public BankMediator BankMediator { private get; set; }

        /// <summary>
        /// The events start with empty delegates, so raising them needs no null check.
        /// </summary>
        public event Action<string, int, ShopTransactionType> TransactionConfirmed = delegate { };
        public event Action TransactionCancelled = delegate { };
        public event Action IterateLeftButtonClicked = delegate { };
        public event Action IterateRightButtonClicked = delegate { };

        private ShopTransactionView _view;
        private ShopWare _ware;
        private ShopTransactionType _transactionType;
        /// <summary>
        /// The stock passed to StartTransaction, used again to recompute the selectable maximum
        /// after a bank purchase.
        /// </summary>
        private int _stockQuantity;

        public ShopTransactionMediator()
        {
        }

        public GuiPanelID GuiPanelId
        {
            get { return GuiPanelID.ShopTransaction; }
        }

        /// <summary>
        /// Does nothing; the panel becomes visible in StartTransaction.
        /// </summary>
        public void Show()
        {
        }

        public void Hide()
        {
            _ware = null;
            // The type falls back to Buy until the next StartTransaction sets it.
            _transactionType = ShopTransactionType.Buy;
            _view.gameObject.SetActive(false);
        }

        public void Initialize(Transform uiRoot)
        {
            _view = NGUITools
                .AddChild(uiRoot.gameObject, PrefabsProvider.ShopTransaction.Value)
                .GetComponent<ShopTransactionView>();
            // Gives the instance the same name as its prefab.
            _view.gameObject.name = PrefabsProvider.ShopTransaction.Value.name;

            _view.ConfirmButtonClicked += OnTransactionConfirmed;
            _view.CloseButtonClicked += OnTransactionCancelled;
            _view.IterateLeftButtonClicked += OnIterateLeftButtonClicked;
            _view.IterateRightButtonClicked += OnIterateRightButtonClicked;
        }

        public void StartTransaction(ShopWare ware, int stockQuantity, ShopTransactionType transactionType, bool iterationEnabled, bool faderIsSolid)
        {
            _ware = ware;
            _stockQuantity = stockQuantity;
            // Familiars is the fallback group when the ware's ID has no collectible group.
            var collectibleGroupType = CollectibleGroup.CollectibleGroupType.Familiars;
            var collectibleGroup = CollectableGroupsDB.GetByItemID(_ware.ID);
            if (collectibleGroup != null)
            {
                collectibleGroupType = collectibleGroup.GroupType;
            }
            _transactionType = transactionType;
            _view.gameObject.SetActive(true);

            var currencyTextureName = string.Empty;
			// Uses the first definition for the ware's currency; if none exists, the icon name
			// stays empty.
			var currencyTexture = ProjectSettingsDB.CurrencyTypeTextureDefinitions.FirstOrDefault(x => x.CurrencyType == ware.CurrencyType);
            if (currencyTexture != null)
            {
                currencyTextureName = currencyTexture.TextureName;
            }

            _view.StartTransaction(_ware, collectibleGroupType, GetInfoText(), GetTransactionText(), currencyTextureName, iterationEnabled, faderIsSolid, AtlasList);
        }

        private void OnTransactionConfirmed(int quantity)
        {
            if (_transactionType == ShopTransactionType.Buy)
            {
                // The cost is price times quantity, for example 15 × 4 = 60 in the ware's
                // currency.
                if (!CurrencyModel.CheckIfHasEnoughCurrency(_ware.Price * quantity, _ware.CurrencyType))
                {
                    // When funds are short, the dialog stays open and waits for a bank purchase;
                    // OnBankClosed then recomputes the selectable maximum.
                    BankMediator.PurchaseCompleteSuccess += OnBankClosed;
                    AllertHelper.ShowAllertToBank(_ware.CurrencyType);
                    return;
                }
                // Even with enough currency, CurrencyModel can require a confirmation alert; the
                // event and Hide then run only from that alert's callback.
                if (CurrencyModel.CheckIfShowAlert(_ware.Price * quantity, _ware.CurrencyType))
                {
                    AllertHelper.ShowSpendAllCurrencySoftAlert(()=> 
                    {
						TransactionConfirmed(_ware.ID, quantity, _transactionType);
						Hide();
                    });
                    return;
                }
            }
            // Sales, and purchases that pass both checks, complete immediately.
            TransactionConfirmed(_ware.ID, quantity, _transactionType);
            Hide();
        }

        private void OnBankClosed()
        {
            // Unsubscribes first, so the handler runs once per trip to the bank.
            BankMediator.PurchaseCompleteSuccess -= OnBankClosed;
            // The ware's Quantity is its selectable maximum, recomputed by TradeHelper from the
            // stored stock, the price and the currency type.
            _ware.Quantity = TradeHelper.GetAffordableQuantity(_stockQuantity, _ware.Price, _ware.CurrencyType);
            _view.UpdateMaxQuantity(_ware.Quantity);
        }

        private void OnTransactionCancelled()
        {
            TransactionCancelled();
            Hide();
        }

        /// <summary>
        /// Both iterate handlers raise their event and then close the dialog.
        /// </summary>
        private void OnIterateLeftButtonClicked()
        {
            IterateLeftButtonClicked();
            Hide();
        }

        private void OnIterateRightButtonClicked()
        {
            IterateRightButtonClicked();
            Hide();
        }

        private string GetInfoText()
        {
            // Returns the localized prompt for Buy or Sell; any other type gets an empty string.
            switch (_transactionType)
            {
                case ShopTransactionType.Buy:
                    return Localization.Get("SCRIPTABLE_TEXTDB_TEXT_HOWMANYTOBUY");
                case ShopTransactionType.Sell:
                    return Localization.Get("SCRIPTABLE_TEXTDB_TEXT_HOWMANYTOSELL");
                default:
                    return string.Empty;
            }
        }

        private string GetTransactionText()
        {
            // Same rule as GetInfoText, but for the label beside the price.
            switch (_transactionType)
            {
                case ShopTransactionType.Buy:
                    return Localization.Get("SCRIPTABLE_TEXTDB_TEXT_BUYFOR");
                case ShopTransactionType.Sell:
                    return Localization.Get("SCRIPTABLE_TEXTDB_TEXT_SELLFOR");
                default:
                    return string.Empty;
            }
        }
    }
}

/*
 * Runs the bank panel. It creates the bank view under a UI root and fills it with hard- and
 * soft-currency products, prices, balances and subscription info from the in-app purchase service.
 * It also turns the view's buy and close clicks into purchase calls. Initialize must run before
 * Show or Hide, because it creates the view and wires the view, currency, daily quest and alert
 * events. A product purchase sets a busy flag, shows the loader and subscribes to the
 * purchase-completed event; the completion handler clears the flag, reports the outcome,
 * unsubscribes and unlocks the buy button. Subscriptions go through a separate mediator, and its
 * close event refreshes the subscription display.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityDI;
using UnityEngine;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.Purchases;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI.Loader;
using DRARITEC.Patrol.Warning;
using CurrencyType = DRARITEC.Patrol.Purchases.CurrencyType;

namespace DRARITEC.Patrol.UI
{
    public class BankMediator : IGuiPanel
    {
        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public event Action PurchaseCompleteSuccess = () => { };
        public event Action OnHide = () => { };

        [Dependency]
        public IInAppPurchases InAppPurchases { private get; set; }

        [Dependency]
        public PrefabsProvider PrefabsProvider { private get; set; }

        [Dependency]
        public BankModel BankModel { private get; set; }

        [Dependency]
        public CurrencyModel CurrencyModel { private get; set; }

        [Dependency]
        public AllertHelper Alert { private get; set; }

        [Dependency]
        public LoaderMediator Loader { private get; set; }

        [Dependency]
        public SubscriptionPurchaseMediator SubscriptionPurchase { private get; set; }

        [Dependency]
        public DailyQuestModel DailyQuestModel { private get; set; }

        [Dependency]
        public CharacterControl CharacterControl { private get; set; }

        [Dependency]
        public PermomentCollectModel PermomentCollectModel { private get; set; }

        [Dependency]
        public HUDMediator HudMediator { get; set; }

        /// <summary>
        /// The view is created once in Initialize, and every other method assumes it is already
        /// set.
        /// </summary>
        private BankView _instancedView;
        /// <summary>
        /// BuildBankProductsView fills this list, and the completion handler later uses it to find
        /// the bought product by store id.
        /// </summary>
        private IEnumerable<ProductSetting> _products;
        private SubscribitionSetting _subscribition;
        /// <summary>
        /// Blocks overlapping product purchases. BuyProduct sets it, and only the
        /// purchase-completed handler clears it.
        /// </summary>
        private bool _purchaseInProgress;

        public GuiPanelID GuiPanelId { get { return GuiPanelID.Bank; } }

        public void Initialize(Transform uiRoot)
        {
            // Adds a fresh copy of the bank prefab under the root, keeps its BankView component
            // and hides it until Show.
            _instancedView = NGUITools
                .AddChild(uiRoot.gameObject, PrefabsProvider.Bank.Value)
                .GetComponent<BankView>();
            _instancedView.gameObject.SetActive(false);
            _instancedView.OnCloseButtonClick += Hide;
            _instancedView.OnBuyProduct += BuyProduct;
            _instancedView.OnBuySubscribition += BuySubscribition;

            // These handlers keep the balance labels and the subscription block current, and let
            // the alert helper open the bank on a chosen tab.
            CurrencyModel.DataUpdated += BuildCurrencyView;
            DailyQuestModel.OnChangingActivatingState += UpdateSuscribitionView;
            Alert.OnBankMediatorShow += BankMediatorAllertHelperShow;
        }

        public void Show()
        {
            // The panel always opens on the hard-currency tab; BankMediatorAllertHelperShow
            // switches tabs afterwards when a different one is requested.
            SetStartTabs(CurrencyType.Hard);
            UpdateSuscribitionView();
            BuildBankProductsView();
            BuildCurrencyView(Trade.CurrencyType.Hard);

            _instancedView.gameObject.SetActive(true);
            HudMediator.SetCurrencyPanelState(true);
        }

        public void SetStartTabs(CurrencyType currencyType)
        {
            _instancedView.SetStartTabs(currencyType);
        }

        public void Hide()
        {
            // Before closing, a pending item from the collect model is granted to the character as
            // a familiar or a plant. A null item or any other collectable type grants nothing.
            if (PermomentCollectModel.IsActivatePermoment)
            {
                var item = PermomentCollectModel.GetItemToPermomentModel();
                if (item != null)
                {
                    if (item.CollectableType == Collectables.CollectableType.Familiar)
                    {
                        CharacterControl.CollectFamiliar(item.Name, item.Star);
                    }

                    if (item.CollectableType == Collectables.CollectableType.Plant)
                    {
                        CharacterControl.CollectPlant(item.Name, item.Star);
                    }
                }
            }

            _instancedView.gameObject.SetActive(false);
            HudMediator.SetCurrencyPanelState(false);
            OnHide();
        }

        private void BuildCurrencyView(Trade.CurrencyType currencyType)
        {
            // Both balances are re-read on every call, so the currency type passed in has no
            // effect on what is shown.
            _instancedView.InitCurrency(
                CurrencyModel.GetCurrentCurrency(Trade.CurrencyType.Soft).ToString(),
                CurrencyModel.GetCurrentCurrency(Trade.CurrencyType.Hard).ToString());
        }

        private void UpdateSuscribitionView()
        {
            _subscribition = InAppPurchases.SubscribitionData;
            _instancedView.InitSubscribeInfo(_subscribition);
            // A missing localized price is only logged; the empty value is still passed to the
            // view, together with whether any daily quest generator is active.
            if (string.IsNullOrEmpty(InAppPurchases.LocalisedSubscriptionPrice))
            {
                UnityEngine.Debug.LogWarning("Subscription price download error");
            }
            _instancedView.InitSubscribePrice(InAppPurchases.LocalisedSubscriptionPrice,
                InAppPurchases.IsSubscriptionActive,
                Alert,
                DailyQuestModel.GeneratorIsActive.Any(x => x));
        }

        private void BuildBankProductsView()
        {
            _products = InAppPurchases.ProductInfos;
            // Each product is paired with a bonus flag. The flag is true only if the product was
            // never bought and its first-buy bonus is above zero. For example, an unbought product
            // with AdditionalCurrencyFirstBuy 50 shows the bonus; a bought one, or one with 0,
            // does not.
            var heendPriceHardData = new List<KeyValuePair<ProductSetting, bool>>();
            foreach (var product in _products.Where(x => x.CurrencyType == CurrencyType.Hard))
            {
                var isBonusWillAppear = !BankModel.IsItemWereBought(product.StoreId) && product.AdditionalCurrencyFirstBuy > 0;
                heendPriceHardData.Add(new KeyValuePair<ProductSetting, bool>(product, isBonusWillAppear));
            }

            var heendSoftHardData = new List<KeyValuePair<ProductSetting, bool>>();
            foreach (var product in _products.Where(x => x.CurrencyType == CurrencyType.Soft))
            {
                var isBonusWillAppear = !BankModel.IsItemWereBought(product.StoreId) && product.AdditionalCurrencyFirstBuy > 0;
                heendSoftHardData.Add(new KeyValuePair<ProductSetting, bool>(product, isBonusWillAppear));
            }

            _instancedView.InitGemBankInfo(heendPriceHardData);
            _instancedView.InitCoinBankInfo(heendSoftHardData);

            // A null price table is logged, but it is still handed to the view along with the
            // alert helper.
            var prices = InAppPurchases.ProductPrices;
            if (prices == null)
            {
                UnityEngine.Debug.LogWarning("Price download error");
            }

            _instancedView.InitBankPrices(prices, Alert);
        }

        private void BuyProduct(ProductSetting product)
        {
            // A second click while a purchase awaits its result is ignored, and the button state
            // is left untouched.
            if (_purchaseInProgress)
            {
                UnityEngine.Debug.LogWarning("Purchase already started");
                return;
            }

            // When offline, the button is unlocked at once, because no completion event will
            // arrive to unlock it.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                Alert.ShowNoInternet();
                _instancedView.UnLockBuyButton(product.StoreId);
                return;
            }

            if (!InAppPurchases.IsPricesLoaded)
            {
                Alert.ShowSimpleAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_BUYINGFAILURE"));
                return;
            }
            // The busy flag and loader are set first. The completion handler is attached before
            // StartBuyingProduct, so a result raised during that call is still caught.
            _purchaseInProgress = true;
            Loader.Show();
            InAppPurchases.PurchaseProcessCompleted += OnPurchaseProcessCompleted;
            InAppPurchases.StartBuyingProduct(product.StoreId);
        }

        private void BuySubscribition()
        {
            // The subscription flow runs in its own mediator; when it closes, the subscription
            // block is rebuilt to show any change.
            SubscriptionPurchase.SubscriptionPurchaseClosed += OnSubscriptionPurchaseClosed;
            SubscriptionPurchase.Show();
        }

        private void OnSubscriptionPurchaseClosed()
        {
            UpdateSuscribitionView();
        }

        private void OnPurchaseProcessCompleted(PurchaseResult result, string storeId)
        {
            // These steps run for every outcome: the busy flag is cleared and the loader hidden
            // before the result is examined.
            _purchaseInProgress = false;
            Loader.Hide();
            if (result == PurchaseResult.Succeeded)
            {
                // The first-buy label is locked only for products in the cached list, but the
                // success event fires either way.
                var productInfo = _products.FirstOrDefault(x => x.StoreId == storeId);
                if (productInfo != null)
                {
                    _instancedView.LockFirstLabel(storeId);
                }
                PurchaseCompleteSuccess();
            }
            else if (result == PurchaseResult.Cancelled)
            {
                UnityEngine.Debug.Log("Purchase cancelled");
            }
            else
            {
                UnityEngine.Debug.LogWarning("Purchase failed");
                // On failure, reachability is checked again to choose between the no-internet
                // alert and the generic failure alert.
                if (Application.internetReachability == NetworkReachability.NotReachable)
                {
                    Alert.ShowNoInternet();
                }
                else
                {
                    Alert.ShowSimpleAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_BUYINGFAILURE"));
                }
            }
            // Detaching here means each purchase is handled once; the next BuyProduct attaches the
            // handler again.
            InAppPurchases.PurchaseProcessCompleted -= OnPurchaseProcessCompleted;
            _instancedView.UnLockBuyButton(storeId);
        }

        private void BankMediatorAllertHelperShow(CurrencyType bankType)
        {
            // Show always resets to the hard tab, so the requested tab is applied afterwards.
            Show();
            SetStartTabs(bankType);
        }
    }
}

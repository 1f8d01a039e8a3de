/*
 * Runs the modal subscription offer as a GUI panel; Initialize spawns the view under the UI root
 * and subscribes to its buttons, so it must run before Show or Hide. Show passes the store's
 * localized price, the view decides which button is live, and taps come back as StartPurchase or
 * ShowAlert. A purchase blocks further ones through _purchaseInProgress and the loader until the
 * store's completion event reaches OnPurchaseFinished, which undoes both. Closing, by the user or
 * after success, raises SubscriptionPurchaseClosed.
 */
using System;
using DRARITEC.Patrol.Purchases;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.UI.Loader;
using DRARITEC.Patrol.Warning;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class SubscriptionPurchaseMediator : IGuiPanel
    {
        private SubscriptionPurchaseView _view;
        /// <summary>
        /// True from the start of a store purchase until its completion callback, so a second
        /// concurrent purchase is refused.
        /// </summary>
        private bool _purchaseInProgress;

        /// <summary>
        /// Raised from Hide, whether the user closed the panel or a purchase succeeded.
        /// </summary>
        public event Action SubscriptionPurchaseClosed;

        /// <summary>
        /// Filled by injection through the [Dependency] setters; the getters are private to this
        /// class.
        /// </summary>
        [Dependency]
        public IInAppPurchases InAppPurchases { private get; set; }

        [Dependency]
        public PrefabsProvider PrefabsProvider { private get; set; }

        [Dependency]
        public LoaderMediator Loader { private get; set; }

        [Dependency]
        public AllertHelper Alert { private get; set; }

        public GuiPanelID GuiPanelId
        {
            get
            {
                return GuiPanelID.SubscriptionPurchase;
            }
        }

        public void Initialize(Transform uiRoot)
        {
            // The view starts hidden, and its three events are subscribed here and nowhere else.
            this._view = NGUITools.AddChild(uiRoot.gameObject, this.PrefabsProvider.SubscriptionAccept.Value).GetComponent<SubscriptionPurchaseView>();
            this._view.Hide();
            this._view.OnCloseClick += new Action(this.Hide);
            this._view.OnPurchaseClick += new Action(this.StartPurchase);
            this._view.OnDisabledClick += new Action(this.ShowAlert);
        }

        public void Show()
        {
            this._view.Show(this.InAppPurchases.LocalisedSubscriptionPrice);
        }

        public void Hide()
        {
            this._view.Hide();
            Action action = this.SubscriptionPurchaseClosed;
            if (action == null)
            {
                return;
            }
            action();
        }

        /// <summary>
        /// Handles taps on the disabled button: no internet gets its own alert, unloaded prices get
        /// a buy-failed message, and loaded prices show nothing.
        /// </summary>
        private void ShowAlert()
        {
            if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
            {
                this.Alert.ShowNoInternet();
            }
            else
            {
                if (this.InAppPurchases.IsPricesLoaded)
                {
                    return;
                }
                this.Alert.ShowSimpleAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_SUBSCRIPTIONPURCHASEMEDIATORBUYFAILED"));
            }
        }

        private void StartPurchase()
        {
            if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
            {
                this.Alert.ShowNoInternet();
            }
            else
            {
                if (!this.InAppPurchases.IsPricesLoaded)
                {
                    this.Alert.ShowSimpleAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_SUBSCRIPTIONPURCHASEMEDIATORBUYFAILED"));
                }
                else
                {
                    // A repeat tap while a purchase runs is logged and ignored.
                    if (this._purchaseInProgress)
                    {
                        Debug.LogWarning((object)"Subscription purchase started already");
                        return;
                    }
                    this._purchaseInProgress = true;
                    this.Loader.Show();
                    // Subscribing before StartBuyingSubscribition means a completion raised during
                    // that call is still received.
                    this.InAppPurchases.PurchaseProcessCompleted += new Action<PurchaseResult, string>(this.OnPurchaseFinished);
                    this.InAppPurchases.StartBuyingSubscribition();
                }
            }
        }

        private void OnPurchaseFinished(PurchaseResult result, string storeId)
        {
            // Unsubscribing first ties this handler to one purchase, so later completion events no
            // longer reach it.
            this.InAppPurchases.PurchaseProcessCompleted -= new Action<PurchaseResult, string>(this.OnPurchaseFinished);
            this._purchaseInProgress = false;
            this.Loader.Hide();
            switch (result)
            {
                case PurchaseResult.Succeeded:
                    Debug.Log((object)"Purchase succeeded");
                    // Success closes the panel, which also raises SubscriptionPurchaseClosed.
                    this.Hide();
                    break;
                // A cancel leaves the panel open with no message.
                case PurchaseResult.Cancelled:
                    Debug.Log((object)"Purchase cancelled");
                    break;
                // Any other result shows a no-internet or a generic failure alert, depending on
                // connectivity at that moment.
                default:
                    Debug.LogWarning((object)"Purchase failed");
                    if (UnityEngine.Application.internetReachability == NetworkReachability.NotReachable)
                    {
                        this.Alert.ShowNoInternet();
                        break;
                    }
                    this.Alert.ShowSimpleAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_SUBSCRIPTIONPURCHASEMEDIATORBUYFAILED"));
                    break;
            }
        }
    }
}

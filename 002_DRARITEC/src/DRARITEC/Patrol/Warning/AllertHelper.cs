/*
 * Injectable facade that gameplay code uses to raise alerts. Each method picks a localization key
 * or passes text through and forwards it, with the player's callbacks, to the injected
 * WarningMediator. WarningMediator stores the callbacks and runs them when a button is pressed.
 * AllertClosed subscribes directly to the mediator's WarningClosed event, and OnBankMediatorShow
 * is raised when the player accepts the low-currency alert.
 */
namespace DRARITEC.Patrol.Warning
{
    using global::System;

    using DRARITEC.Patrol.Trade;
    using DRARITEC.Patrol.Purchases;

    using UnityDI;
    using UnityDI.SceneObjectBinding;

    /// <summary>
    /// Use for work with windows. Interface for controll window.
    /// </summary>
    public class AllertHelper : IDependent
    {
        /// <summary>
        /// Serializes only the add and remove of AllertClosed handlers.
        /// </summary>
        private object _locker = new object();
        /// <summary>
        /// Starts as an empty delegate, so the bank alert's confirm action can always invoke it.
        /// </summary>
        private Action<DRARITEC.Patrol.Purchases.CurrencyType> _onBankMediatorShow = x => { };

        [Dependency]
        public WarningMediator WarningMediator { private get; set; }

        public event Action<DRARITEC.Patrol.Purchases.CurrencyType> OnBankMediatorShow
        {
            add
            {
                _onBankMediatorShow += value;
            }

            remove
            {
                _onBankMediatorShow -= value;
            }
        }

        /// <summary>
        /// Handlers are stored on WarningMediator rather than here, so WarningMediator must already
        /// be injected when anyone subscribes.
        /// </summary>
        public event Action AllertClosed
        {
            add
            {
                lock (_locker)
                {
                    this.WarningMediator.WarningClosed += value;
                }
            }
            remove
            {
                lock (_locker)
                {
                    this.WarningMediator.WarningClosed -= value;
                }
            }
        }
        
        public void ShowAllertToBank(DRARITEC.Patrol.Trade.CurrencyType currencyType)
        {
            var finalMessage = string.Empty;
            // The default covers Trade currency values other than Hard and Soft. They keep an
            // empty message and the Hard bank type.
            var bankType = DRARITEC.Patrol.Purchases.CurrencyType.Hard;

            switch (currencyType)
            {
                case DRARITEC.Patrol.Trade.CurrencyType.Hard:
                    finalMessage = Localization.Get("SCRIPTABLE_TEXTDB_TEXT_ALERT_LOWGEMS");
                    bankType = DRARITEC.Patrol.Purchases.CurrencyType.Hard;
                    break;
                case DRARITEC.Patrol.Trade.CurrencyType.Soft:
                    finalMessage = Localization.Get("SCRIPTABLE_TEXTDB_TEXT_ALERT_LOWCOINS");
                    bankType = DRARITEC.Patrol.Purchases.CurrencyType.Soft;
                    break;
            }

            // The lambda captures the chosen bankType. Confirming the alert raises
            // OnBankMediatorShow with it, for example Soft for a low-coins alert.
            this.WarningMediator.ShowAllertToBank(finalMessage, () => _onBankMediatorShow(bankType));
        }

        /// <summary>
        /// The message is shown as given. Only the button labels are localized on this path.
        /// </summary>
        public void TeleportToShop(string msg, Action action)
        {
            this.WarningMediator.TeleportToShop(msg, action);
        }

        /// <summary>
        /// These three verification alerts use Yes/No buttons and run the action only on Yes. No,
        /// or a tap on the fader, just closes the alert.
        /// </summary>
        public void ShowSkipCoolDown(Action actionAfterSkip)
        {
            this.WarningMediator.ShowVerificationAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_ALERT_SKIP"), actionAfterSkip);
        }

        public void ShowSpendAllert(Action actionAfterSkip)
        {
            this.WarningMediator.ShowVerificationAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_ALERT_SPENDGEMS"), actionAfterSkip);
        }

        public void ShowSpendAllCurrencySoftAlert(Action actionAfterSkip)
        {
            this.WarningMediator.ShowVerificationAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_ALERT_SPENDALLCOINS"), actionAfterSkip);
        }

        public void ShowSimpleAllert(string message)
        {
            this.WarningMediator.ShowSimpleAllert(message);
        }

        public void ShowSimpleAllertWithRun(string message, Action action)
        {
            this.WarningMediator.ShowSimpleAllertWithRun(message, action);
        }

        public void ShowExitAllert(Action runAction)
        {
            this.WarningMediator.ShowExitAllert(runAction);
        }

        public void ShowTeleportAllert(string locationName, Action runAction)
        {
            this.WarningMediator.ShowTeleportAllert(locationName, runAction);
        }

        /// <summary>
        /// cancelAction, when given, runs when the player presses Cancel or taps the fader.
        /// </summary>
        public void ShowInventoryAllert(string cost, Action runAction, Action cancelAction = null)
        {
            this.WarningMediator.ShowInventoryAllert(cost, runAction, cancelAction);
        }


        /// <summary>
        /// The same action runs on OK and on a fader tap.
        /// </summary>
        public void ShowPermissionAllert(string message, Action action)
        {
            this.WarningMediator.ShowPermissionAllert(message, action);
        }

        public void ShowSellQuestItemAlert(string itemName, Action runAction)
        {
            this.WarningMediator.ShowSellQuestItemAlert(itemName, runAction);
        }

        /// <summary>
        /// Needed by IDependent. It does no work after injection.
        /// </summary>
        public void OnInjected()
        {
        }
        
        public void ShowNoInternet()
        {
            var msg = Localization.Get(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_ALERT_NOCONNECTION"));
            this.ShowSimpleAllert(msg);
        }

        public void ShowSuccessfullyJoinedVkGroup()
        {
            var msg = Localization.Get("SCRIPTABLE_TEXTDB_TEXT_ALERT_VKGROUPSUCCESS");
            this.ShowSimpleAllert(msg);
        }

        public void ShowJoinVkGroupFailed()
        {
            var msg = Localization.Get("SCRIPTABLE_TEXTDB_TEXT_ALERT_VKGROUPFAILURE");
            this.ShowSimpleAllert(msg);
        }

        public void ShowJoinVkFailed()
        {
            var msg = Localization.Get("SCRIPTABLE_TEXTDB_TEXT_ALERT_VKENTERFAILURE");
            this.ShowSimpleAllert(msg);
        }
    }
}

/*
 * Owns the single alert view and the callbacks of the alert currently shown. Initialize must run
 * first: it instantiates the alert prefab under the UI root and subscribes to the view's confirm
 * and close events. Each Show method stores its actions through SetAction and then calls the
 * view's Init with a localized message, button labels and a red/normal flag. A button press goes
 * through Close, which raises WarningClosed and hides the view, and then the stored confirm or
 * close action runs. Showing a new alert replaces the actions of any alert still open.
 */
namespace DRARITEC.Patrol.Warning
{
    using global::System;

    using UnityEngine;

    using UnityDI;
    using UnityDI.SceneObjectBinding;

    using DRARITEC.Patrol.UI;
    using DRARITEC.Patrol.System;

    /// <summary>
    /// This class is mediator between GUI and AllertHelper.
    /// </summary>
    public class WarningMediator : IGuiPanel
    {
        private bool _isStackActionStart;

        private Action _warningClosedCallback = () => { };

        private WarningBaseView _warningView;

        /// <summary>
        /// _currentAction runs on confirm and _closeAction on close, cancel or a fader tap. Either
        /// may be null.
        /// </summary>
        private Action _currentAction;
        private Action _closeAction;

        /// <summary>
        /// Time of the last handled confirm, used to ignore a second confirm in the same frame.
        /// </summary>
        private float _lastClickTime;

        [Dependency]
        public PrefabsProvider PrefabsProvider { private get; set; }

        public event Action WarningClosed
        {
            add
            {
                _warningClosedCallback += value;
            }
            remove
            {
                _warningClosedCallback -= value;
            }
        }

        public GuiPanelID GuiPanelId
        {
            get
            {
                return GuiPanelID.Warning;
            }
        }

        public void Show()
        {
        }

        /// <summary>
        /// Deactivates the view only. Unlike Close, it neither raises WarningClosed nor runs a
        /// stored action.
        /// </summary>
        public void Hide()
        {
            this._warningView.gameObject.SetActive(false);
        }

        /// <summary>
        /// The view is created once here and reused by every alert. Calling a Show method earlier
        /// fails because _warningView is still null.
        /// </summary>
        public void Initialize(Transform uiRoot)
        {
            this._warningView = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.Alert.Value).GetComponent<WarningBaseView>();
            this._warningView.ConfirmButtonClicked += this.OnConfirmButtonClick;
            this._warningView.CloseButtonClicked += this.OnCloseButtonClick;
        }

        /// <summary>
        /// A red, non-normal alert with "to bank" and "cancel" buttons. Cancel has no action.
        /// </summary>
        public void ShowAllertToBank(string warningText = "", Action runAction = null)
        {
            warningText = Localization.Get(warningText);
            this.SetAction(runAction);

                this._warningView.Init(
                    false, 
                    warningText, 
                    Localization.Get("SCRIPTABLE_TEXTDB_TEXT_TOBANK"), 
                    Localization.Get("SCRIPTABLE_TEXTDB_TEXT_CANCEL"));
        }

        public void ShowVerificationAllert(string message, Action runAction = null)
        {
            this.SetAction(runAction);
            message = Localization.Get(message);

            this._warningView.Init(
                true,
                message, 
                Localization.Get("SCRIPTABLE_TEXTDB_TEXT_YES"),
                Localization.Get("SCRIPTABLE_TEXTDB_TEXT_NO"));
        }

        public void ShowExitAllert(Action runAction)
        {
            this.SetAction(runAction);

            this._warningView.Init(
                true,
                Localization.Get("SCRIPTABLE_TEXTDB_TEXT_QUITGAME"), 
                Localization.Get("SCRIPTABLE_TEXTDB_TEXT_YES"), 
                Localization.Get("SCRIPTABLE_TEXTDB_TEXT_NO"));
        }

        public void ShowTeleportAllert(string locationName, Action runAction)
        {
            this.SetAction(runAction);

            this._warningView.Init(
                true,
                Localization.Get("SCRIPTABLE_TEXTDB_TEXT_ENTERLOCATION") + Localization.Get(locationName) + "?",
                Localization.Get("SCRIPTABLE_TEXTDB_TEXT_YES"),
                Localization.Get("SCRIPTABLE_TEXTDB_TEXT_CANCEL"));
        }

        /// <summary>
        /// The only alert that shows the crystal. The confirm label is the localized "buy" text
        /// followed by cost as given.
        /// </summary>
        public void ShowInventoryAllert(string cost, Action runAction, Action cancelAction = null)
        {
            this.SetAction(runAction, cancelAction);

            this._warningView.Init(
                false,
                Localization.Get("SCRIPTABLE_TEXTDB_TEXT_NOSTORAGE"),
                Localization.Get("SCRIPTABLE_TEXTDB_TEXT_BUY") + cost,
                Localization.Get("SCRIPTABLE_TEXTDB_TEXT_CANCEL"), 
                true);
        }

        /// <summary>
        /// Passing null cancel text makes the view use its single OK button. The actions are
        /// cleared, so OK just closes.
        /// </summary>
        public void ShowSimpleAllert(string message)
        {
            this.SetAction(null);

            message = Localization.Get(message);
            this._warningView.Init(true, message, Localization.Get("SCRIPTABLE_TEXTDB_TEXT_OK"), null);
        }

        public void ShowSimpleAllertWithRun(string message, Action runAction)
        {
            message = Localization.Get(message);
            this.SetAction(runAction);

            this._warningView.Init(true, message, Localization.Get("SCRIPTABLE_TEXTDB_TEXT_OK"), null);
        }

        /// <summary>
        /// The same action is stored for confirm and close, so it runs however the alert is
        /// dismissed.
        /// </summary>
        public void ShowPermissionAllert(string message, Action runAction)
        {
            this.SetAction(runAction, runAction);

            message = Localization.Get(message);
            this._warningView.Init(true, message, Localization.Get("SCRIPTABLE_TEXTDB_TEXT_OK"), null);
        }

        public void ShowSellQuestItemAlert(string itemName, Action runAction)
        {
            this.SetAction(runAction);

            this._warningView.Init(
                false, 
                Localization.Get("SCRIPTABLE_TEXTDB_TEXT_SELLQUESTITEM") + Localization.Get(itemName) + " ?", 
                Localization.Get("SCRIPTABLE_TEXTDB_TEXT_SELL"), 
                Localization.Get("SCRIPTABLE_TEXTDB_TEXT_CANCEL"));
        }

        public void TeleportToShop(string msg, Action runAction)
        {
            this.SetAction(runAction);

            this._warningView.Init(true, msg, Localization.Get("SCRIPTABLE_TEXTDB_TEXT_TOSHOP"), Localization.Get("SCRIPTABLE_TEXTDB_TEXT_CANCEL"));
        }

        /// <summary>
        /// Overwrites both stored actions, so an alert's callbacks belong only to the latest Show
        /// call.
        /// </summary>
        private void SetAction(Action runAction, Action closeAction = null)
        {
            this._currentAction = null;
            this._closeAction = null;
            this._currentAction = runAction;
            this._closeAction = closeAction;
            runAction = null;
            closeAction = null;
        }

        /// <summary>
        /// Lets outside code dismiss the alert as if the close button had been pressed, which also
        /// runs _closeAction.
        /// </summary>
        public void Cancel()
        {
            this.OnCloseButtonClick();
        }

        private void OnConfirmButtonClick()
        {
            // Time.time stays the same within a frame. For example, if a confirm at 12.5 was
            // handled, another confirm reported at 12.5 returns here without running the action
            // again.
            if (_lastClickTime == Time.time)
            {
                return;
            }

            // Closing before the action lets the action open another alert: its Init reactivates
            // the view after the hide, instead of being hidden right away.
            this.Close();

            if (this._currentAction != null)
            {
                this._currentAction();
            }

            this._lastClickTime = Time.time;
        }

        private void OnCloseButtonClick()
        {
            this.Close();

            if (this._closeAction != null)
            {
                this._closeAction();
            }
        }

        /// <summary>
        /// WarningClosed is raised before the view is hidden and before any stored action runs.
        /// </summary>
        private void Close()
        {
            this._warningClosedCallback();
            this.Hide();
        }
    }
}

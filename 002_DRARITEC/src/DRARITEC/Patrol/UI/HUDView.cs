/*
 * Drives the in-game HUD. Other code pushes state in through the public Update and Set methods,
 * and the view reports button clicks back through its events, which are wired in Start and cleared
 * in OnDestroy. Init must run before the first Update, which reads the shared time provider every
 * frame to advance the wait-time quest bar until the target time passes and
 * HudQuestProgressFinished is raised once. The same provider is handed on to the offer panel, so
 * both countdowns follow one clock. Quest display is rebuilt from scratch on each UpdateQuestView
 * call.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Helpers;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.TimeManagement;
using NGUI.AtlasGenerator;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    /// <summary>
    /// Отвечает за игровой интерфейс
    /// </summary>
    public class HUDView : MonoBehaviour
    {
        [SerializeField]
        private UIButton _showFamiliarpediaButton;
        [SerializeField]
        private UIButton _showInventoryButton;
        [SerializeField]
        private UILabel _inventoryCurrentStacksLabel;
        [SerializeField]
        private UILabel _inventoryCapacityLabel;
        [SerializeField]
        private UIButton _showMobileButton;
        [SerializeField]
        private UIButton _showOfferButton;
        [SerializeField]
        private OfferPanel _offerPanel;
        [SerializeField]
        private UILabel _offerTimer;
        [SerializeField]
        private GameObject _questCollectablesPanel;
        [SerializeField]
        private QuestCollectableItem _item1;
        [SerializeField]
        private QuestCollectableItem _item2;
        [SerializeField]
        private QuestCollectableItem _item3;
        [SerializeField]
        private UIButton _itemButton1;
        [SerializeField]
        private UIButton _itemButton2;
        [SerializeField]
        private UIButton _itemButton3;
        [SerializeField]
        private GameObject _questCooldownPanel;
        [SerializeField]
        private UIProgressBar _questProgressBar;
        [SerializeField]
        private UILabel _questTimeLeft;

        [SerializeField]
        private HUDLowChargesView _lowCameraCharges;

        [SerializeField]
        private HUDLowChargesView _lowSickleCharges;

        [SerializeField]
        private GameObject _magicPanel;

        [SerializeField] 
        private UIButton _exitShopButton;

        [SerializeField]
        private GameObject _currencyPanel;

        [SerializeField]
        private UILabel _currencySoftLabel;
        [SerializeField]
        private UILabel _currencyHardLabel;

        [SerializeField] 
        private UIButton _showDebugPanelButton;
        [SerializeField] 
        private UIButton _mapButton;

        [SerializeField] 
        private ActionUIButton _permanentOfferButton;

        /// <summary>
        /// Shared clock for the quest countdown and the offer panel. It is set only by Init, and
        /// Update dereferences it without a null check.
        /// </summary>
        private ICurrentTimeProvider _currentTimeProvider;
        
        /// <summary>
        /// End of the wait-time quest, computed in UpdateQuestView as the quest start plus
        /// SecondsToUnlock; Update compares the current time against it each frame.
        /// </summary>
        private DateTime _targetTime;
        private DateTime _questStart;
        /// <summary>
        /// Set once the countdown has finished, so Update stops touching the bar and raises
        /// HudQuestProgressFinished only once per quest; UpdateQuestView clears it for each new
        /// wait-time quest.
        /// </summary>
        private bool _endProgress;

        /// <summary>
        /// Each event starts with an empty handler, so raising it needs no null check even when
        /// nothing has subscribed.
        /// </summary>
        public HUDView()
        {
            HudQuestProgressFinished = () => { };
            GuiPanelShowRequested = x => { };
            ExitShopButtonClicked = () => { };
            ShowDebugPanelButtonClicked = () => { };
            ShowMapButtonClicked = () => { };
            CollectableItemClicked = x => { };

        }

        public event Action HudQuestProgressFinished;
        public event Action<GuiPanelID> GuiPanelShowRequested;
        public event Action ExitShopButtonClicked;
        /// <summary>
        /// Запрошено открытие отладочной панели
        /// </summary>
        public event Action ShowDebugPanelButtonClicked;
        /// <summary>
        /// Запрошено открытие карты
        /// </summary>
        public event Action ShowMapButtonClicked;

        /// <summary>
        /// Клик по элементу в квествой панели
        /// </summary>
        public event Action<string> CollectableItemClicked;

        /// <summary>
        /// Must be called before the first Update and before UpdateOfferPanel, since both use this
        /// provider.
        /// </summary>
        public void Init(ICurrentTimeProvider currentTimeProvider)
        {
            _currentTimeProvider = currentTimeProvider;
        }

        public void SetCurrencyPanelState(bool isActive)
        {
            _currencyPanel.SetActive(isActive);
        }

        public void UpdateCurrency(int currencySoft, int currencyHard)
        {
            _currencySoftLabel.text = currencySoft.ToString();
            _currencyHardLabel.text = currencyHard.ToString();
        }

        public void SetShopExitButtonState(bool isActive)
        {
            _exitShopButton.gameObject.SetActive(isActive);
        }

        public void SetActiveMagicStone(bool val)
        {
            _magicPanel.SetActive(val);
        }

        public void SetActivePermanentOffer (bool val)
        {
            _permanentOfferButton.gameObject.SetActive(val);
        }

        public void UpdateInventoryView(int currentStacks, int capacity)
        {
            _inventoryCurrentStacksLabel.text = currentStacks.ToString();
            _inventoryCapacityLabel.text = capacity.ToString();
        }

        /// <summary>
        /// Hides both quest panels and all three item slots first, so whatever the previous quest
        /// showed is cleared; a null quest leaves everything hidden.
        /// </summary>
        public void UpdateQuestView(IQuest quest, List<string> collectibleGroupIconNames, AtlasList atlasList)
        {
            _questCollectablesPanel.SetActive(false);
            _questCooldownPanel.SetActive(false);
            _item1.gameObject.SetActive(false);
            _item2.gameObject.SetActive(false);
            _item3.gameObject.SetActive(false);

            if (quest == null)
            {
                return;
            }
            // TextDescription, and any type not listed here, shows neither panel.
            switch (quest.QuestType)
            {
                case QuestType.Collect:
                    _questCollectablesPanel.SetActive(true);
                    // A Collect quest with no parameters shows the panel with every slot hidden.
                    if (quest.CollectibleParams.Count == 0)
                    {
                        return;
                    }
                    // Icon names are read by the same index as CollectibleParams, so the list
                    // needs at least as many entries; with two params, slots one and two fill and
                    // slot three stays hidden.
                    ActivateCollectableObject(_item1, quest.CollectibleParams[0], collectibleGroupIconNames[0], atlasList);
                    if (quest.CollectibleParams.Count >= 2)
                    {
                        ActivateCollectableObject(_item2, quest.CollectibleParams[1], collectibleGroupIconNames[1], atlasList);
                    }
                    if (quest.CollectibleParams.Count == 3)
                    {
                        ActivateCollectableObject(_item3, quest.CollectibleParams[2], collectibleGroupIconNames[2], atlasList);
                    }
                    break;
                case QuestType.WaitTime:
                    _questCooldownPanel.SetActive(true);
                    // Clearing _endProgress restarts the per-frame countdown in Update; for
                    // example, a quest started at 10:00:00 with SecondsToUnlock 90 gets a target
                    // of 10:01:30.
                    _endProgress = false;
                    _questStart = quest.CooldownParam.TimeQuestStart;
                    _targetTime = _questStart.AddSeconds(quest.CooldownParam.SecondsToUnlock);
                    break;
                case QuestType.TextDescription:
                    break;
            }
        }

        /// <summary>
        /// Only the listed controls respond and other IDs are ignored. OfferButton toggles the
        /// offer panel itself rather than _showOfferButton, MagicControl toggles the same panel as
        /// SetActiveMagicStone, and the low-charge entries toggle the same views that
        /// ShowHideLowChargesNotification drives through ShowHide.
        /// </summary>
        public void UpdateControlState(GuiControlID guiControlID, bool state)
        {
            switch (guiControlID)
            {
                case GuiControlID.FamiliarpediaButton:
                    _showFamiliarpediaButton.gameObject.SetActive(state);
                    break;
                case GuiControlID.InventoryButton:
                    _showInventoryButton.gameObject.SetActive(state);
                    break;
                case GuiControlID.MobileButton:
                    _showMobileButton.gameObject.SetActive(state);
                    break;
                case GuiControlID.OfferButton:
                    _offerPanel.gameObject.SetActive(state);
                    break;
                case GuiControlID.LowCameraChargesNotification:
                    _lowCameraCharges.gameObject.SetActive(state);
                    break;
                case GuiControlID.LowSickleChargesNotification:
                    _lowSickleCharges.gameObject.SetActive(state);
                    break;
                case GuiControlID.MagicControl:
                    _magicPanel.gameObject.SetActive(state);
                    break;
                case GuiControlID.MapButton:
                    _mapButton.gameObject.SetActive(state);
                    break;
            }
        }

        /// <summary>
        /// Charge types other than Camera and Sickle are ignored here, and likewise in
        /// ChangeChargesLeft.
        /// </summary>
        public void ShowHideLowChargesNotification(ChargeType chargeType, bool toShow)
        {
            switch (chargeType)
            {
                case ChargeType.Camera:
                    _lowCameraCharges.ShowHide(toShow);
                    break;
                case ChargeType.Sickle:
                    _lowSickleCharges.ShowHide(toShow);
                    break;
            }
        }

        public void ChangeChargesLeft(ChargeType chargeType, int chargesLeft)
        {
            switch (chargeType)
            {
                case ChargeType.Camera:
                    _lowCameraCharges.SetChargesLeft(chargesLeft);
                    break;
                case ChargeType.Sickle:
                    _lowSickleCharges.SetChargesLeft(chargesLeft);
                    break;
            }
        }

        public void SetShowDebugPanelButtonState(bool isActive)
        {
            _showDebugPanelButton.gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Passes this view's time provider along, so the offer countdown uses the same clock as
        /// the quest countdown; the panel activates itself.
        /// </summary>
        public void UpdateOfferPanel(string offerName, string hudIcon, DateTime offerEnd, DateTime offerStart, AtlasList atlasList)
        {
            _offerPanel.InitOfferPanel(offerName, offerEnd, offerStart, hudIcon, atlasList, _currentTimeProvider);
        }

        public void StopOfferPanel()
        {
            _offerPanel.StopOffer();
        }

        /// <summary>
        /// Each call adds the handler again, so subscribing the same delegate twice makes one click
        /// invoke it twice.
        /// </summary>
        public void SubscribeToPermanentOfferButton(Action offerButtonAction)
        {
            _permanentOfferButton.OnButtonClick += offerButtonAction;
        }

        /// <summary>
        /// The lambdas read the events at click time, so handlers subscribed after Start still
        /// receive clicks; item buttons report the ItemName their slot holds when clicked.
        /// </summary>
        private void Start()
        {
            _showFamiliarpediaButton.onClick.Add(new EventDelegate(() => GuiPanelShowRequested(GuiPanelID.Familiarpedia)));
            _showInventoryButton.onClick.Add(new EventDelegate(() => GuiPanelShowRequested(GuiPanelID.Inventory)));
            _showOfferButton.onClick.Add(new EventDelegate(() => GuiPanelShowRequested(GuiPanelID.Offer)));
            _showMobileButton.onClick.Add(new EventDelegate(() => GuiPanelShowRequested(GuiPanelID.Mobile)));
            _exitShopButton.onClick.Add(new EventDelegate(() => ExitShopButtonClicked()));
            _showDebugPanelButton.onClick.Add(new EventDelegate(() => ShowDebugPanelButtonClicked()));
            _mapButton.onClick.Add(new EventDelegate(() => ShowMapButtonClicked()));
            _itemButton1.onClick.Add(new EventDelegate(() => CollectableItemClicked(_item1.ItemName)));
            _itemButton2.onClick.Add(new EventDelegate(() => CollectableItemClicked(_item2.ItemName)));
            _itemButton3.onClick.Add(new EventDelegate(() => CollectableItemClicked(_item3.ItemName)));
        }

        /// <summary>
        /// Clears the onClick lists of these buttons when the view is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            _showFamiliarpediaButton.onClick.Clear();
            _showInventoryButton.onClick.Clear();
            _showMobileButton.onClick.Clear();
            _showInventoryButton.onClick.Clear();
            _exitShopButton.onClick.Clear();
            _showDebugPanelButton.onClick.Clear();
            _mapButton.onClick.Clear();
            _itemButton1.onClick.Clear();
            _itemButton2.onClick.Clear();
            _itemButton3.onClick.Clear();
        }

        /// <summary>
        /// Runs each frame until the countdown ends. When the target time is reached, it marks the
        /// end, raises HudQuestProgressFinished, fills the bar and blanks the label; otherwise the
        /// bar shows elapsed time over total time.
        /// </summary>
        private void Update()
        {
            if (_endProgress)
            {
                return;
            }

            var now = _currentTimeProvider.CurrentTimeUtc;
            if (!_endProgress)
            {
                if (_targetTime <= now)
                {
                    _endProgress = true;
                    HudQuestProgressFinished();
                    _questProgressBar.value = 1;
                    _questTimeLeft.text = String.Empty;
                }
                else
                {
                    // Worked example: start 10:00:00, target 10:01:00 and now 10:00:15 give 15000
                    // / 60000 = 0.25 on the bar and 45 seconds left.
                    var totalTime = (_targetTime - _questStart).TotalMilliseconds;
                    _questProgressBar.value = (float)((now - _questStart).TotalMilliseconds / totalTime);
                    var timeLeft = _targetTime - now;
                    // The cast truncates, so 44.7 seconds left shows as 44.
                    _questTimeLeft.text = TimeToStringConverter.SecondsToString((int)timeLeft.TotalSeconds);
                }
            }
        }

        /// <summary>
        /// Shows the slot and lets it build its own icon and content from the param and the atlas
        /// list.
        /// </summary>
        private void ActivateCollectableObject(QuestCollectableItem item,
            CollectibleParam collectibleParam, string iconName, AtlasList atlasList)
        {
            item.gameObject.SetActive(true);
            item.BuildItem(collectibleParam, iconName, atlasList);
        }
    }
}

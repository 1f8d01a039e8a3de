/*
 * Shows one location unlock, picked by the integer id held in GuiRoot.IntTemp, and lets the player
 * start, skip and complete it. BuildView loads the definition, hides every state-specific widget,
 * then calls one builder according to the state UnlocksModel reports: available (requirements and
 * start cost), in progress (timer and skip), or finished (complete button). While in progress,
 * Update polls the model each frame to move the bar, and rebuilds the view once the model reports
 * Finished. The start and skip handlers call into the models and alerts and then rebuild, so the
 * layout is re-derived from the model rather than patched.
 */
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Helpers;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.Warning;
using NGUI.AtlasGenerator;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class UnlockMainView : SceneObject
    {
        [Dependency]
        public UnlocksModel UnlocksModel { private get; set; }

        [Dependency]
        public UnlocksDB UnlocksDB { private get; set; }

        [Dependency]
        public IPlayerItemsModel PlayerItemsModel { private get; set; }

        [Dependency]
        public ItemsDatabase ItemsDatabase { private get; set; }

        [Dependency]
        public AtlasList AtlasList { private get; set; }

        [Dependency]
        public CollectableGroupsDB CollectableGroupsDB { private get; set; }

        [Dependency]
        public ProjectSettingsDB ProjectSettingsDB { private get; set; }

        [Dependency]
        public IGuiRoot GuiRoot { private get; set; }

        [Dependency]
        public AllertHelper AllertHelper { private get; set; }

        [Dependency]
        public CurrencyModel CurrencyModel { private get; set; }

        [Dependency]
        public HUDMediator HUDMediator { private get; set; }

        [Dependency]
        public CollectableInfoMediator CollectableInfoMediator { private get; set; }

        [SerializeField]
        private UILabel _unlockNameLabel;

        [SerializeField]
        private UISprite _mainTexture;

        [SerializeField]
        private GameObject _progressBarPanel;

        [SerializeField]
        private UIProgressBar _progressBar;

        [SerializeField]
        private UILabel _progressTimeLeftLabel;

        [SerializeField]
        private UIButton _skipWaitingButton;

        [SerializeField]
        private UILabel _skipWaitingPriceLabel;

        [SerializeField]
        private GameObject _unlockInfoPanel;

        /// <summary>
        /// Index-paired with _requirementButtons; Start and BuildAvailableState address slots 0 to
        /// 2 directly, so both arrays need at least three elements.
        /// </summary>
        [SerializeField]
        private UnlockRequirementView[] _requirementSlots;

        [SerializeField]
        private UIButton[] _requirementButtons;

        [SerializeField]
        private UIButton _unlockStartButton;

        [SerializeField]
        private UILabel _requirementTimeLabel;

        [SerializeField]
        private GameObject _requirementCurrencySoftTexture;

        [SerializeField]
        private UILabel _requirementCurrencySoftLabel;

        [SerializeField]
        private UIButton _unlockCompleteButton;

        [SerializeField]
        private GameObject _disabledUnlockStartButton;

        [SerializeField]
        private UILabel _disabledRequirementTimeLabel;

        [SerializeField]
        private GameObject _disabledRequirementCurrencySoftTexture;

        [SerializeField]
        private UILabel _disabledRequirementCurrencySoftLabel;

        /// <summary>
        /// Null until BuildView gets a nonzero id; Start uses that null to tell that the view has
        /// not been built yet.
        /// </summary>
        private LocationUnlockDefinition _unlockData;

        /// <summary>
        /// Set only by BuildInProgressState and cleared at the start of every BuildView; it gates
        /// the per-frame polling in Update.
        /// </summary>
        private bool _isProgressing;

        /// <summary>
        /// Full unlock duration in seconds and the denominator of the progress fraction; e.g. 10
        /// minutes gives 600.
        /// </summary>
        private float _progressTotalSeconds;

        private void Start()
        {
            _unlockStartButton.onClick.Add(new EventDelegate(OnUnlockStartButtonClick));
            _unlockCompleteButton.onClick.Add(new EventDelegate(OnUnlockCompleteButtonClick));
            _skipWaitingButton.onClick.Add(new EventDelegate(OnUnlockSkipWaitingButtonClick));

            // Each lambda reads the slot's ItemName at click time, so it picks up whatever
            // BuildAvailableState last passed to Initialize.
            _requirementButtons[0].onClick.Add(new EventDelegate(() => { OnCollectItemClick(_requirementSlots[0].ItemName); }));
            _requirementButtons[1].onClick.Add(new EventDelegate(() => { OnCollectItemClick(_requirementSlots[1].ItemName); }));
            _requirementButtons[2].onClick.Add(new EventDelegate(() => { OnCollectItemClick(_requirementSlots[2].ItemName); }));

            // OnEnable runs before Start and builds only when its dependencies are set; this
            // builds the view if that call skipped or returned on a zero id.
            if (_unlockData == null)
            {
                BuildView();
            }
        }

        private void OnEnable()
        {
            // Dependencies may still be unset on the first enable, so each is checked; the
            // currency panel is shown only while this view is enabled and hidden again in
            // OnDisable.
            if (HUDMediator != null)
            {
                HUDMediator.SetCurrencyPanelState(true);
            }

            if (GuiRoot != null && UnlocksDB != null)
            {
                // Rebuilding on every enable shows whichever unlock id GuiRoot.IntTemp holds at
                // that moment.
                BuildView();
            }
        }

        private void OnDestroy()
        {
            _unlockStartButton.onClick.Clear();
            _unlockCompleteButton.onClick.Clear();
            _skipWaitingButton.onClick.Clear();
        }

        private void OnDisable()
        {
            if (HUDMediator != null)
            {
                HUDMediator.SetCurrencyPanelState(false);
            }
        }

        private void BuildView()
        {
            // Cleared first so Update stops polling until BuildInProgressState sets it again.
            _isProgressing = false;
            // On 0 nothing below runs, so the widgets and _unlockData keep their previous values.
            var unlockId = GuiRoot.IntTemp;
            if (unlockId == 0)
            {
                // Если что-то не так с нашим unlockId, то выходим
                return;
            }

            _unlockData = UnlocksDB.GetLocationUnlockData((UnlockID) unlockId);
            _unlockNameLabel.text = Localization.Get(_unlockData.Name);
            // Every state-specific widget is hidden here, so each Build*State method only switches
            // on what its state needs; a state outside the three cases leaves just the name and
            // picture.
            _unlockStartButton.gameObject.SetActive(false);
            _disabledUnlockStartButton.SetActive(false);
            _unlockCompleteButton.gameObject.SetActive(false);
            _unlockCompleteButton.isEnabled = false;
            _progressBarPanel.gameObject.SetActive(false);
            _unlockInfoPanel.SetActive(false);
            _requirementCurrencySoftTexture.SetActive(false);
            _requirementCurrencySoftLabel.gameObject.SetActive(false);
            _disabledRequirementCurrencySoftTexture.SetActive(false);
            _disabledRequirementCurrencySoftLabel.gameObject.SetActive(false);
            // The atlas is swapped only when AtlasList finds one for the texture name; otherwise
            // the sprite is looked up in the atlas already assigned.
            var unlockAtlas = AtlasList.GetAtlasByTextureName(_unlockData.TextureName);
            if (unlockAtlas != null)
            {
                _mainTexture.atlas = unlockAtlas;
            }
            _mainTexture.SetSprite(_unlockData.TextureName);
            switch (UnlocksModel.GetUnlockState(_unlockData.ID))
            {
                case UnlockState.Available:
                    BuildAvailableState();
                    break;
                case UnlockState.InProgress:
                    BuildInProgressState();
                    break;
                case UnlockState.Finished:
                    BuildFinishedState();
                    break;
            }
        }

        private void BuildAvailableState()
        {
            // Having enough collectables picks the active start button and its labels; otherwise
            // the separate disabled-look object gets the same time and cost labels.
            if (UnlocksModel.CheckIfHasEnoughCollectables(_unlockData.ID))
            {
                _unlockStartButton.gameObject.SetActive(true);
                // Definition time is in minutes; e.g. 5 becomes 300 seconds for the formatter.
                _requirementTimeLabel.text = TimeToStringConverter.SecondsToString(_unlockData.TimeInMins * 60);
                // The soft currency icon and amount appear only for a positive cost, so a free
                // unlock shows just the time.
                if(_unlockData.CurrencySoft > 0)
                {
                    _requirementCurrencySoftTexture.SetActive(true);
                    _requirementCurrencySoftLabel.gameObject.SetActive(true);
                    _requirementCurrencySoftLabel.text = _unlockData.CurrencySoft.ToString();
                }

            }
            else
            {
                _disabledUnlockStartButton.gameObject.SetActive(true);
                _disabledRequirementTimeLabel.text = TimeToStringConverter.SecondsToString(_unlockData.TimeInMins * 60);
                _disabledRequirementCurrencySoftLabel.text = _unlockData.CurrencySoft.ToString();
                if (_unlockData.CurrencySoft > 0)
                {
                    _disabledRequirementCurrencySoftTexture.SetActive(true);
                    _disabledRequirementCurrencySoftLabel.gameObject.SetActive(true);
                    _disabledRequirementCurrencySoftLabel.text = _unlockData.CurrencySoft.ToString();
                }
            }

            _unlockInfoPanel.SetActive(true);
            _unlockNameLabel.text = Localization.Get(_unlockData.Name);
            // All slots are hidden first so slots beyond the requirement count stay hidden.
            foreach (var unlockRequirementView in _requirementSlots)
            {
                unlockRequirementView.gameObject.SetActive(false);
            }

            // Slots are centred on x = 0 with 140 units between neighbours: one at 0, two at 70
            // and -70, three at 140, 0 and -140, slot 0 on the right; other counts keep their old
            // positions.
            if (_unlockData.Requirements.Length == 1)
            {
                _requirementSlots[0].transform.localPosition = new Vector3(0, 82, 0);
            }
            else if (_unlockData.Requirements.Length == 2)
            {
                _requirementSlots[0].transform.localPosition = new Vector3(70, 82, 0);
                _requirementSlots[1].transform.localPosition = new Vector3(-70, 82, 0);
            }
            else if (_unlockData.Requirements.Length == 3)
            {
                _requirementSlots[0].transform.localPosition = new Vector3(140, 82, 0);
                _requirementSlots[1].transform.localPosition = new Vector3(0, 82, 0);
                _requirementSlots[2].transform.localPosition = new Vector3(-140, 82, 0);
            }

            // Requirements past the third are not shown.
            for (var i = 0; i < _unlockData.Requirements.Length && i < 3; i++)
            {
                var requirement = _unlockData.Requirements[i];
                _requirementSlots[i].gameObject.SetActive(true);
                // A requirement id matching a collectable group shows the group's name, icon and
                // quantity; otherwise it is shown as a single item with an empty name, which is
                // what its button then passes to OnCollectItemClick.
                var group = CollectableGroupsDB.GetByID(_unlockData.Requirements[i].ID);
                if (group == null)
                {
                    _requirementSlots[i].Initialize(string.Empty,
                                                    PlayerItemsModel.GetConcreteItemQuantity(requirement.ID),
                                                    requirement.Quantity,
                                                    ItemsDatabase.GetIconName(requirement.ID, 0), AtlasList);
                }
                else
                {
                    _requirementSlots[i].Initialize(group.Name,
                                                    PlayerItemsModel.GetCollectableGroupItemsQuantity(requirement.ID),
                                                    requirement.Quantity,
                                                    ItemsDatabase.GetGroupIconName(requirement.ID), AtlasList);
                }
            }

            _unlockStartButton.isEnabled = UnlocksModel.CheckIfHasEnoughCollectables(_unlockData.ID);
        }

        private void BuildInProgressState()
        {
            _progressBarPanel.gameObject.SetActive(true);
            // The duration is re-read by id and converted to seconds; one bar step per second lets
            // the bar move in whole seconds.
            _progressTotalSeconds = UnlocksDB.GetLocationUnlockData(_unlockData.ID).TimeInMins * 60;
            _progressBar.numberOfSteps = (int) _progressTotalSeconds;
            // Progress is elapsed over total; e.g. 600 s total with 150 left gives (600 - 150) /
            // 600 = 0.75.
            _progressBar.value = (_progressTotalSeconds -
                                 UnlocksModel.GetUnlockSecondsTillFinish(_unlockData.ID)) / _progressTotalSeconds;
            _progressTimeLeftLabel.text = TimeToStringConverter.SecondsToString(UnlocksModel.GetUnlockSecondsTillFinish(_unlockData.ID));
            // Set last so Update polls only after the bar and label are initialised.
            _isProgressing = true;
        }

        private void BuildFinishedState()
        {
            _unlockCompleteButton.gameObject.SetActive(true);
            _unlockCompleteButton.isEnabled = true;
        }

        private void Update()
        {
            if (_isProgressing)
            {
                if (UnlocksModel.GetUnlockState(_unlockData.ID) == UnlockState.InProgress)
                {
                    var timeLeft = UnlocksModel.GetUnlockSecondsTillFinish(_unlockData.ID);
                    var progressTimeLeft = _progressTotalSeconds - timeLeft;
                    _progressBar.value = progressTimeLeft / _progressTotalSeconds;
                    _progressTimeLeftLabel.text = TimeToStringConverter.SecondsToString(timeLeft);
                    // The skip price is recomputed from the remaining seconds each frame, so it
                    // tracks the time left; BuildInProgressState does not set it.
                    _skipWaitingPriceLabel.text = ProjectSettingsDB.GetHardCountBySeconds(timeLeft).ToString();
                }
                else if (UnlocksModel.GetUnlockState(_unlockData.ID) == UnlockState.Finished)
                {
                    // Rebuilding switches to the finished layout and clears _isProgressing, which
                    // ends this polling.
                    BuildView();
                }
            }
        }

        private void OnUnlockStartButtonClick()
        {
            // Soft currency is checked only here, so an enabled start button can still lead to the
            // bank alert.
            if (UnlocksModel.CheckIfHasEnoughCurrency(_unlockData.ID))
            {
                UnlocksModel.StartUnlock(_unlockData.ID);
                BuildView();
            }
            else
            {
                AllertHelper.ShowAllertToBank(CurrencyType.Soft);
            }

        }

        private void OnUnlockSkipWaitingButtonClick()
        {
            // The price uses the seconds left at click time and the same conversion that fills the
            // price label.
            var price = ProjectSettingsDB.GetHardCountBySeconds(UnlocksModel.GetUnlockSecondsTillFinish(_unlockData.ID));
            if (CurrencyModel.CheckIfHasEnoughCurrency(price, CurrencyType.Hard))
            {
                // The skip itself runs only inside the callback passed to ShowSkipCoolDown.
                AllertHelper.ShowSkipCoolDown(() => { UnlocksModel.SkipUnlockWaiting(_unlockData.ID); });
                BuildView();
            } else
            {
                AllertHelper.ShowAllertToBank(CurrencyType.Hard);
            }
        }


        private void OnUnlockCompleteButtonClick()
        {
            // Deactivating the object also fires OnDisable, which hides the currency panel.
            UnlocksModel.CompleteUnlock(_unlockData.ID);
            gameObject.SetActive(false);
        }

        private void OnCollectItemClick(string itemName)
        {
            CollectableInfoMediator.ShowCollectableInfo(itemName);
        }
    }
}

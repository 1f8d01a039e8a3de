/*
 * Shows one location upgrade, picked by the integer in GuiRoot.IntTemp, and lets the player start
 * it, skip the wait or finish it. BuildView hides every state widget and fills in the name,
 * artwork and level ring. It then calls one builder for the state that LocationUpgradesModel
 * reports, and each builder turns on only its own widgets. While _isProgressing is set, Update
 * refreshes the bar, time left and skip price every frame, and rebuilds once the model reports
 * Finished. Button handlers call the model and then rebuild or close the panel.
 */
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Helpers;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.Warning;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class LocationUpgradeMainView : SceneObject
    {
        [SerializeField]
        private UILabel _locationUpgradeNameLabel;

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
        private GameObject _locationUpgradeInfoPanel;

        [SerializeField]
        private UnlockRequirementView[] _requirementSlots;

        [SerializeField]
        private UIButton[] _requirementButtons;

        [SerializeField]
        private UIButton _locationUpgradeStartButton;

        [SerializeField]
        private UILabel _requirementTimeLabel;

        [SerializeField]
        private GameObject _requirementCurrencySoftTexture;

        [SerializeField]
        private UILabel _requirementCurrencySoftLabel;

        [SerializeField]
        private UIButton _locationUpgradeCompleteButton;

        [SerializeField]
        private UISprite _radialProgress;

        [SerializeField]
        private GameObject _disabledUnlockStartButton;

        [SerializeField]
        private UILabel _disabledRequirementTimeLabel;

        [SerializeField]
        private GameObject _disabledRequirementCurrencySoftTexture;

        [SerializeField]
        private UILabel _disabledRequirementCurrencySoftLabel;

        /// <summary>
        /// Set only by BuildInProgressState and cleared at the start of every BuildView. It gates
        /// the per-frame refresh in Update.
        /// </summary>
        private bool _isProgressing;
        /// <summary>
        /// Full duration in seconds of the level being built, used as the progress bar's
        /// denominator. For example, 5 minutes gives 300.
        /// </summary>
        private float _progressTotalSeconds;

        /// <summary>
        /// Loaded by BuildView. Update and every handler dereference it, so they rely on BuildView
        /// having run with a nonzero ID.
        /// </summary>
        private LocationUpgradeDefinition _locationUpgradeData;

        /// <summary>
        /// True once Awake has finished. OnEnable builds the view only when this is set.
        /// </summary>
        private bool _diIsLoaded;

        [Dependency]
        public LocationUpgradesModel LocationUpgradesModel { private get; set; }

        [Dependency]
        public UnlocksDB UnlocksDB { private get; set; }

        [Dependency]
        public IPlayerItemsModel PlayerItemsModel { private get; set; }

        [Dependency]
        public ItemsDatabase ItemsDatabase { private get; set; }

        [Dependency]
        public NGUI.AtlasGenerator.AtlasList AtlasList { get; private set; }

        [Dependency]
        public CollectableGroupsDB CollectableGroupsDB { get; private set; }

        [Dependency]
        public IGuiRoot GuiRoot { get; private set; }

        [Dependency]
        public ProjectSettingsDB ProjectSettingsDB { get; private set; }

        [Dependency]
        public AllertHelper AllertHelper { get; private set; }

        [Dependency]
        public CurrencyModel CurrencyModel { get; private set; }

        [Dependency]
        public HUDMediator HUDMediator { get; private set; }

        [Dependency]
        public CollectableInfoMediator CollectableInfoMediator { private get; set; }

        public override void Awake()
        {
            base.Awake();

            // Set after base.Awake so that it marks the base initialisation as complete.
            _diIsLoaded = true;
        }

        private void Start()
        {
            // Each requirement lambda reads the slot's ItemName when clicked, not when hooked up,
            // so it follows whatever BuildReadyState last put in that slot. Both arrays need at
            // least three entries.
            _locationUpgradeStartButton.onClick.Add(new EventDelegate(OnLocationUpgradeStartButtonClick));
            _locationUpgradeCompleteButton.onClick.Add(new EventDelegate(OnLocationUpgradeCompleteButtonClick));
            _skipWaitingButton.onClick.Add(new EventDelegate(OnLocationUpgradeSkipWaitingButtonClick));

            _requirementButtons[0].onClick.Add(new EventDelegate(() => OnCollectItemClick(_requirementSlots[0].ItemName)));
            _requirementButtons[1].onClick.Add(new EventDelegate(() => OnCollectItemClick(_requirementSlots[1].ItemName)));
            _requirementButtons[2].onClick.Add(new EventDelegate(() => OnCollectItemClick(_requirementSlots[2].ItemName)));
        }

        private void OnEnable()
        {
            // The HUD currency panel is shown while this view is enabled and hidden again in
            // OnDisable.
            if (HUDMediator != null)
            {
                HUDMediator.SetCurrencyPanelState(true);
            }

            if (_diIsLoaded)
            {
                BuildView();
            }
        }

        private void OnDisable()
        {
            if (HUDMediator != null)
            {
                HUDMediator.SetCurrencyPanelState(false);
            }
        }

        public void BuildView()
        {
            _isProgressing = false;

            // Zero means no upgrade is selected. The view is then left as it was, with only
            // _isProgressing cleared.
            int locationUpgradeID = GuiRoot.IntTemp;

            if (locationUpgradeID == 0)
            {
                return;
            }

            _locationUpgradeData = UnlocksDB.GetLocationUpgradeData((LocationUpgradeID)locationUpgradeID);

            _locationUpgradeNameLabel.text = Localization.Get(_locationUpgradeData.Name);

            // Reset every state-specific widget so a rebuild after a state change does not leave
            // the previous state's buttons showing.
            _locationUpgradeStartButton.gameObject.SetActive(false);
            _disabledUnlockStartButton.SetActive(false);
            _locationUpgradeCompleteButton.gameObject.SetActive(false);
            _progressBarPanel.gameObject.SetActive(false);
            _locationUpgradeInfoPanel.SetActive(false);
            _requirementCurrencySoftTexture.SetActive(false);
            _requirementCurrencySoftLabel.gameObject.SetActive(false);
            _disabledRequirementCurrencySoftTexture.SetActive(false);
            _disabledRequirementCurrencySoftLabel.gameObject.SetActive(false);

            // Both values are floats so the division is fractional. maxLevel is the last index of
            // UpgradeLevels, so with 5 levels and current level 2 the ring fills to 2/4 = 0.5.
            float currentLevel =
                LocationUpgradesModel.GetLocationUpgradeCurrentLevel(_locationUpgradeData.ID);

            float maxLevel =
                UnlocksDB.GetLocationUpgradeData(_locationUpgradeData.ID).UpgradeLevels.Length - 1;

            _radialProgress.fillAmount = currentLevel / maxLevel;

            UIAtlas locationUpgradeMainViewAtlas = AtlasList.GetAtlasByTextureName(_locationUpgradeData.TextureName);

            // The atlas is replaced only when one is found for the texture name; otherwise the
            // sprite is looked up in the atlas already assigned.
            if (locationUpgradeMainViewAtlas != null)
            {
                _mainTexture.atlas = locationUpgradeMainViewAtlas;
            }

            _mainTexture.SetSprite(_locationUpgradeData.TextureName);

            // Complete builds nothing extra, so only the name, artwork and ring stay visible. A
            // state not listed leaves every state widget hidden.
            switch (LocationUpgradesModel.GetLocationUpgradeState(_locationUpgradeData.ID))
            {
                case LocationUpgradeState.Ready:
                    BuildReadyState();
                    break;
                case LocationUpgradeState.InProgress:
                    BuildInProgressState();
                    break;
                case LocationUpgradeState.Finished:
                    BuildFinishedState();
                    break;
                case LocationUpgradeState.Complete:
                    BuildCompleteState();
                    break;
            }
        }

        private void BuildReadyState()
        {
            // The level about to be built is current + 1, so this index selects its time, soft
            // cost and requirements.
            int currentStateIndex =
                LocationUpgradesModel.GetLocationUpgradeCurrentLevel(_locationUpgradeData.ID) + 1;

            // Enough collectables shows the live start button; otherwise the disabled copy is
            // shown with the same time and cost. The cost widgets appear only when CurrencySoft >
            // 0. TimeInMins × 60 converts to seconds, e.g. 15 → 900.
            if (LocationUpgradesModel.CheckIfHasEnoughCollectables(_locationUpgradeData.ID))
            {
                _locationUpgradeStartButton.gameObject.SetActive(true);
                _requirementTimeLabel.text =
                    TimeToStringConverter.SecondsToString(_locationUpgradeData.UpgradeLevels[currentStateIndex].TimeInMins * 60);
                if (_locationUpgradeData.UpgradeLevels[currentStateIndex].CurrencySoft > 0)
                {
                    _requirementCurrencySoftTexture.SetActive(true);
                    _requirementCurrencySoftLabel.gameObject.SetActive(true);
                    _requirementCurrencySoftLabel.text =
                        _locationUpgradeData.UpgradeLevels[currentStateIndex].CurrencySoft.ToString();
                }
            }
            else
            {
                _disabledUnlockStartButton.gameObject.SetActive(true);
                _disabledRequirementTimeLabel.text =
                    TimeToStringConverter.SecondsToString(_locationUpgradeData.UpgradeLevels[currentStateIndex].TimeInMins * 60);
                if (_locationUpgradeData.UpgradeLevels[currentStateIndex].CurrencySoft > 0)
                {
                    _disabledRequirementCurrencySoftTexture.SetActive(true);
                    _disabledRequirementCurrencySoftLabel.gameObject.SetActive(true);
                    _disabledRequirementCurrencySoftLabel.text =
                        _locationUpgradeData.UpgradeLevels[currentStateIndex].CurrencySoft.ToString();
                }
            }

            _locationUpgradeInfoPanel.SetActive(true);
            _locationUpgradeNameLabel.text = Localization.Get(_locationUpgradeData.Name);

            // Hide all slots first, so a level with fewer requirements than the last one shown
            // does not keep stale slots.
            foreach (UnlockRequirementView requirementInfo in _requirementSlots)
            {
                requirementInfo.gameObject.SetActive(false);
            }

            // Slots sit at y 82 and 140 apart, centred: one at 0, two at ±70, three at 140, 0 and
            // −140. Any other count keeps the previous positions.
            if (_locationUpgradeData.UpgradeLevels[currentStateIndex].Requirements.Length == 1)
            {
                _requirementSlots[0].transform.localPosition = new Vector3(0, 82, 0);
            }
            else if (_locationUpgradeData.UpgradeLevels[currentStateIndex].Requirements.Length == 2)
            {
                _requirementSlots[0].transform.localPosition = new Vector3(70, 82, 0);
                _requirementSlots[1].transform.localPosition = new Vector3(-70, 82, 0);
            }
            else if (_locationUpgradeData.UpgradeLevels[currentStateIndex].Requirements.Length == 3)
            {
                _requirementSlots[0].transform.localPosition = new Vector3(140, 82, 0);
                _requirementSlots[1].transform.localPosition = new Vector3(0, 82, 0);
                _requirementSlots[2].transform.localPosition = new Vector3(-140, 82, 0);
            }

            // At most three slots are filled; requirements beyond the third are not shown.
            for (int i = 0; i < _locationUpgradeData.UpgradeLevels[currentStateIndex].Requirements.Length && i < 3; i++)
            {
                UnlockRequirementDefinition item = _locationUpgradeData.UpgradeLevels[currentStateIndex].Requirements[i];
                _requirementSlots[i].gameObject.SetActive(true);
                CollectibleGroup concreteGroup = CollectableGroupsDB.GetByID(_locationUpgradeData.UpgradeLevels[currentStateIndex].Requirements[i].ID);
                // An ID with no matching collectable group is treated as a concrete item, with an
                // empty name and its variant-0 icon. Otherwise the slot shows the group's name,
                // the player's total across the group and the group icon.
                if (concreteGroup == null)
                {
                    _requirementSlots[i].Initialize(
                        string.Empty,
                        PlayerItemsModel.GetConcreteItemQuantity(item.ID),
                        item.Quantity,
                        ItemsDatabase.GetIconName(item.ID, 0),
                        AtlasList);
                }
                else
                {
                    _requirementSlots[i].Initialize(
                        concreteGroup.Name, 
                        PlayerItemsModel.GetCollectableGroupItemsQuantity(item.ID), 
                        item.Quantity,
                        ItemsDatabase.GetGroupIconName(item.ID),
                        AtlasList);
                }
            }

            // Repeats the collectables check so the start button's enabled flag matches the branch
            // chosen above.
            _locationUpgradeStartButton.isEnabled = LocationUpgradesModel.CheckIfHasEnoughCollectables(_locationUpgradeData.ID);
        }

        private void BuildInProgressState()
        {
            int currentStateIndex =
                LocationUpgradesModel.GetLocationUpgradeCurrentLevel(_locationUpgradeData.ID) + 1;

            _progressBarPanel.gameObject.SetActive(true);
            // Re-reads the definition by ID for the level being built. With one bar step per
            // second, 600 seconds total and 150 left gives a value of (600−150)/600 = 0.75.
            _progressTotalSeconds = UnlocksDB.GetLocationUpgradeData(_locationUpgradeData.ID).UpgradeLevels[currentStateIndex].TimeInMins * 60;

            _progressBar.numberOfSteps = (int)_progressTotalSeconds;

            _progressBar.value = (_progressTotalSeconds -
                                  LocationUpgradesModel.GetLocationUpgradeSecondsTillFinish(_locationUpgradeData.ID)) /
                                 _progressTotalSeconds;

            _progressTimeLeftLabel.text = TimeToStringConverter.SecondsToString(
                LocationUpgradesModel.GetLocationUpgradeSecondsTillFinish(
                    _locationUpgradeData.ID));

            // Hands the per-frame refresh over to Update.
            _isProgressing = true;
        }

        private void BuildFinishedState()
        {
            _locationUpgradeCompleteButton.gameObject.SetActive(true);
            // Finished shows only the complete button.
            _locationUpgradeCompleteButton.isEnabled = true;
        }

        private void BuildCompleteState()
        {
        }

        private void Update()
        {
            if (_isProgressing)
            {
                // The state is read from the model each frame. When it reports Finished, BuildView
                // clears _isProgressing and shows the complete button, so the rebuild happens
                // once. Any other state leaves the flag set and does nothing.
                if (LocationUpgradesModel.GetLocationUpgradeState(_locationUpgradeData.ID) ==
                    LocationUpgradeState.InProgress)
                {
                    int secondsTillFinish =
                        LocationUpgradesModel.GetLocationUpgradeSecondsTillFinish(_locationUpgradeData.ID);
                    _progressBar.value = (_progressTotalSeconds - secondsTillFinish) / _progressTotalSeconds;
                    _progressTimeLeftLabel.text = TimeToStringConverter.SecondsToString(secondsTillFinish);
                    // The skip price is refreshed only here, from the seconds that remain.
                    _skipWaitingPriceLabel.text = ProjectSettingsDB.GetHardCountBySeconds(secondsTillFinish).ToString();
                }

                else if (LocationUpgradesModel.GetLocationUpgradeState(_locationUpgradeData.ID) ==
                         LocationUpgradeState.Finished)
                {
                    BuildView();
                }
            }
        }

        private void OnLocationUpgradeStartButtonClick()
        {
            // The soft currency check is the model's. A start is refused while any upgrade, this
            // one included, is InProgress or Finished. Otherwise the upgrade starts and the view
            // rebuilds into the InProgress layout.
            if (LocationUpgradesModel.CheckIfHasEnoughCurrency(_locationUpgradeData.ID))
            {
                if (HasOtherUpgradeRunning())
                {
                    AllertHelper.ShowSimpleAllert(Localization.Get("SCRIPTABLE_TEXTDB_TEXT_ALERT_UPGRADEINPROGRESS"));
                }
                else
                {
                    LocationUpgradesModel.StartLocationUpgrade(_locationUpgradeData.ID);
                    BuildView();
                }
            }
            else
            {
                // Not enough soft currency opens the bank alert.
                AllertHelper.ShowAllertToBank(CurrencyType.Soft);
            }
        }

        private bool HasOtherUpgradeRunning()
        {
            var locationUpgradesStates = LocationUpgradesModel.GetLocationUpgradeStates();

            // Finished counts as running because such an upgrade still waits for its complete
            // button.
            return locationUpgradesStates.Any(
                x =>
                    x.LocationUpgradeState == LocationUpgradeState.Finished ||
                    x.LocationUpgradeState == LocationUpgradeState.InProgress);
        }

        private void OnLocationUpgradeCompleteButtonClick()
        {
            LocationUpgradesModel.CompleteLocationUpgrade(_locationUpgradeData.ID);
            // Completing closes the panel instead of rebuilding it.
            gameObject.SetActive(false);
        }

        private void OnLocationUpgradeSkipWaitingButtonClick()
        {
            // The cost is taken from the seconds left at the moment of the click.
            int hardCost =
                ProjectSettingsDB.GetHardCountBySeconds(
                    LocationUpgradesModel.GetLocationUpgradeSecondsTillFinish(_locationUpgradeData.ID));

            if (CurrencyModel.CheckIfHasEnoughCurrency(hardCost, CurrencyType.Hard))
            {
                // The skip runs in the callback given to ShowSkipCoolDown, so when it runs depends
                // on that helper. The BuildView right after it redraws whatever the model reports
                // at that moment, and Update rebuilds again once the model reports Finished.
                AllertHelper.ShowSkipCoolDown(
                    () =>
                        LocationUpgradesModel.SkipLocationUpgradeWaiting(
                            _locationUpgradeData.ID));
                BuildView();
            }
            else
            {
                AllertHelper.ShowAllertToBank(CurrencyType.Hard);
            }
        }

        private void OnCollectItemClick(string itemName)
        {
            CollectableInfoMediator.ShowCollectableInfo(itemName);
        }
    }
}

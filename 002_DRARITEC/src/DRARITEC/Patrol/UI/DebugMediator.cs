/*
 * Runs a debug panel for cheat builds. Initialize creates the view under the UI root only when
 * BuildSettings.IsCheatMode is set, and wires each of its button events to a handler here. Show
 * and Hide toggle that view and do nothing if it was never created. Each handler forces game state
 * through an injected model or manager: granting currency, filling quest items, zeroing cooldowns,
 * changing upgrade and shop levels, activating quest generation, skipping the tutorial, or wiping
 * prefs and reloading the start scene. Dependencies arrive through [Dependency] property
 * injection, so Initialize and the handlers assume injection has already happened.
 */
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.Tutorial.ArrowPointer;
using DRARITEC.Patrol.Trade;
using System;
using System.Linq;
using UnityDI;
using UnityEngine;
using DRARITEC.Patrol.QuestScenarios;
using DRARITEC.Patrol.Nature;
using UnityEngine.SceneManagement;
using DRARITEC.Patrol.Data.Managers;

namespace DRARITEC.Patrol.UI
{
    public class DebugMediator : IGuiPanel
    {
        /// <summary>
        /// Stays null outside cheat builds, which is why Show and Hide check it.
        /// </summary>
        private DebugView _debugView;

		public GuiPanelID GuiPanelId { get { return GuiPanelID.Debug; } }

        [Dependency]
		public UnlocksModel UnlocksModel { private get; set; }
        [Dependency]
		public LocationUpgradesModel LocationUpgradesModel { private get; set; }
        [Dependency]
		public PrefabsProvider PrefabsProvider { private get; set; }
        [Dependency]
		public PlayerModel PlayerModel { private get; set; }
        [Dependency]
		public ToolsModel ToolsModel { private get; set; }
	    [Dependency]
		public CurrencyModel CurrencyModel { private get; set; }
        [Dependency]
		public IPlayerItemsModel PlayerItemsModel { private get; set; }
	    [Dependency]
		public QuestScenarioRunner QuestScenarioRunner { private get; set; }
		[Dependency]
		public GuiControlsManager GuiControlsManager { private get; set; }
	    [Dependency]
		public IHelpArrowController HelpArrowController { private get; set; }
	    [Dependency]
		public DailyQuestModel DailyQuestModel { private get; set; }
	    [Dependency]
		public SeasonQuestsManager SeasonQuestsManager { private get; set; }
	    [Dependency]
		public IInteractiveObjectsManager InteractiveObjectsManager { private get; set; }
	    [Dependency]
		public ISaveController SaveController { private get; set; }
	    [Dependency]
		public QuestsModel QuestModel { private get; set; }
	    [Dependency]
		public CollectableGroupsDB CollectableGroupsDb { private get; set; }
	    [Dependency]
		public ShopsModel ShopsModel { private get; set; }
        [Dependency]
		public ShopsManager ShopsManager { private get; set; }
        [Dependency]
		public QuestsModel QuestsModel { private get; set; }
        [Dependency]
		public OfferMediator OfferMediator { private get; set; }
        [Dependency]
		public NatureController NatureController { private get; set; }
        [Dependency]
		public CollectionsModel CollectionsModel { private get; set; }
        [Dependency]
		public EncyclopediaMediator EncyclopediaMediator { private get; set; }

        public void Show()
	    {
		    if (this._debugView != null)
		    {
			    this._debugView.gameObject.SetActive(true);
		    }
		}
	
		public void Hide()
	    {
		    if (this._debugView != null)
		    {
			    this._debugView.gameObject.SetActive(false);
		    }
		}

        public void Initialize(Transform uiRoot)
        {
			if (!BuildSettings.IsCheatMode)
				return;

			// The view is instantiated from the provider's Debug prefab as a child of the UI root,
			// and its DebugView component is kept for the subscriptions below.
			this._debugView = NGUITools.AddChild(uiRoot.gameObject, this.PrefabsProvider.Debug.Value).GetComponent<DebugView>();
			this._debugView.CurrencySoftButtonClicked += this.OnCurrencySoftButtonClick;
			this._debugView.CurrencyHardButtonClicked += this.OnCurrencyHardButtonClick;
	        this._debugView.QuestItemsButtonClicked += this.OnQuestItemsButtonClick;
	        this._debugView.QuestCooldownButtonClicked += this.OnQuestCooldownButtonClick;
			this._debugView.AtticGradeUpButtonClicked += this.OnAtticGradeUpButtonClick;
			this._debugView.AtticGradeDownButtonClicked += this.OnAtticGradeDownButtonClick;
			this._debugView.ShopsGradeUpButtonClicked += this.OnShopsGradeUpButtonClick;
			this._debugView.ShopsGradeDownButtonClicked += this.OnShopsGradeDownButtonClick;
			this._debugView.EnableAllGUIButtonClicked += this.OnEnableAllGUIButtonClicked;
	        this._debugView.UnlockAllButtonClicked += this.OnUnlockAllButtonClick;
			this._debugView.UpgradeAllButtonClicked += this.OnUpgradeAllButtonClick;
			this._debugView.DailyUpdateButtonClicked += this.OnDailyUpdateButtonClick;
	        this._debugView.NextOfferButtonClicked += this.OnNextOfferButtonClick;
	        this._debugView.NextLightCycleButtonClicked += this.OnNextLightCycleButtonClick;
	        this._debugView.SwitchWeatherButtonClicked += this.OnSwitchWeatherButtonClick;
			this._debugView.GetAllCollectablesButtonClicked += this.OnGetAllCollectablesButtonClick;
			this._debugView.SkipTutorialButtonClicked += this.OnSkipTutorialButtonClick;
            this._debugView.RestartGameButtonClicked += this.OnRestartGameButtonClick;
			this._debugView.CloseButtonClicked += this.OnCloseButtonClick;
        }

        private void OnCurrencySoftButtonClick()
		{
			// Adds 10000 soft currency per click; the hard button below adds 5000.
			this.CurrencyModel.GainCurrency(10000, CurrencyType.Soft);
		}

		private void OnCurrencyHardButtonClick()
		{
			this.CurrencyModel.GainCurrency(5000, CurrencyType.Hard);
		}

        private void OnQuestItemsButtonClick()
	    {
		    // Acts only on the first quest with Mark set, and only if it is a Collect quest.
		    var quest = QuestModel.Quests.FirstOrDefault(x => x.Mark);
		    if (quest == null)
			    return;

		    if (quest.QuestType != QuestType.Collect)
			    return;

            foreach (var collectibleParam in quest.CollectibleParams)
            {
                int count = collectibleParam.NeedToCollect;
                string id = collectibleParam.CollectItemName;

                // A collect target id may name a collectable group. In that case the group's first
                // item id is added NeedToCollect times, and a group with no first item is skipped;
                // otherwise the id itself is added as an item id. For example, NeedToCollect 5 on
                // a group whose first item is X adds 5 of X.
                var group = CollectableGroupsDb.GetByID(id);

                if (group != null)
                {
                    string itemId = group.ItemsId.FirstOrDefault();

                    if (string.IsNullOrEmpty(itemId))
                        continue;

                    PlayerItemsModel.Inventory.Add(itemId, count);
                }
                else
                {
                    PlayerItemsModel.Inventory.Add(id, count);
                }
            }
        }

		private void OnQuestCooldownButtonClick()
		{
			var quest = QuestModel.Quests.FirstOrDefault(x => x.Mark);
			if (quest == null)
				return;

			if (quest.QuestType != QuestType.WaitTime)
				return;

			// The first marked WaitTime quest gets its cooldown parameters with SecondsToUnlock
			// set to 0, and the changed parameters are handed back by quest id through
			// ChangeQuestCooldown.
			var cooldownParam = quest.CooldownParam;
			cooldownParam.SecondsToUnlock = 0;
			QuestsModel.ChangeQuestCooldown(quest.Id, cooldownParam);
		}

		private void OnAtticGradeUpButtonClick()
		{
			LocationUpgradesModel.ForceIncreaseLocationUpgrade(LocationUpgradeID.UP_Attic_Attic);
		}

		private void OnAtticGradeDownButtonClick()
		{
			LocationUpgradesModel.ForceDecreaseLocationUpgrade(LocationUpgradeID.UP_Attic_Attic);
		}

	    private void OnShopsGradeUpButtonClick()
	    {
		    // Every value of the ShopID enum gets one ForceIncreaseShopLevel call per click; the
		    // grade-down handler mirrors this with ForceDecreaseShopLevel.
		    foreach (var shopID in Enum.GetValues(typeof(ShopID)))
		    {
			    this.ShopsModel.ForceIncreaseShopLevel((ShopID)shopID);
		    }
	    }

        private void OnShopsGradeDownButtonClick()
        {
            foreach (var shopID in Enum.GetValues(typeof(ShopID)))
            {
                this.ShopsModel.ForceDecreaseShopLevel((ShopID)shopID);
            }
        }

		private void OnEnableAllGUIButtonClicked()
        {
			this.GuiControlsManager.DEBUG_ShowAll();
			// Four true flags set GeneratorIsActive, the same array the tutorial skip assigns, and
			// season quests are activated as well.
			DailyQuestModel.GeneratorIsActive = new [] { true, true, true, true };
			SeasonQuestsManager.IsActivated = true;
        }

		private void OnUnlockAllButtonClick()
		{
			this.UnlocksModel.DEBUG_UnlockAll();
		}

		private void OnUpgradeAllButtonClick()
		{
			this.LocationUpgradesModel.DEBUG_UpgradeAll();
		}

		private void OnDailyUpdateButtonClick()
		{
		    // Forces a daily rollover by refreshing shop slots, daily quests and season quests, in
		    // that order.
		    ShopsManager.DEBUG_RefreshShopSlots();
            DailyQuestModel.DEBUG_UpdateDailyQuests();
            SeasonQuestsManager.UpdateQuests();
		}

        private void OnNextOfferButtonClick()
        {
            OfferMediator.StartAllOffers();
        }

        private void OnNextLightCycleButtonClick()
        {
            NatureController.ForceNextLightCycle();
        }

        private void OnSwitchWeatherButtonClick()
        {
            NatureController.ForceSwitchWeather();
        }

		private void OnGetAllCollectablesButtonClick()
		{
			CollectionsModel.DEBUG_GetAllCollectables();
		}

		private void OnSkipTutorialButtonClick()
	    {
		    // The tutorial is turned off and all GUI controls are revealed, then the skip button
		    // itself is hidden, which is why SetGuiControlState must come after DEBUG_ShowAll.
		    this.PlayerModel.IsTutorialEnabled = false;
		    this.GuiControlsManager.DEBUG_ShowAll();
			this.GuiControlsManager.SetGuiControlState(GuiControlID.SkipTutorialButton, false);

			// Camera and sickle tools are set to level 2, and each gets 200 charges added by
			// inventory item id.
			ToolsModel.CameraLevel = 2;
			PlayerItemsModel.Inventory.Add("CameraCharge", 200);

			ToolsModel.SickleLevel = 2;
			PlayerItemsModel.Inventory.Add("SickleCharge", 200);

		    this.InteractiveObjectsManager.DEBUG_ShowAll();

            // Regular weather changes are switched on in the saved game state; after that the help
            // arrow is disabled and the quest scenario runner skips its tutorial steps.
            SaveController.GameState.RegularWeatherChangeEnabled = true;

		    this.HelpArrowController.DisableArrow();
		    this.QuestScenarioRunner.SkipTutorial();
		    DailyQuestModel.GeneratorIsActive = new[] { true, true, true, true };
		    SeasonQuestsManager.IsActivated = true;
		}

        private void OnRestartGameButtonClick()
        {
            // Restart clears every PlayerPrefs key, destroys each active GameObject that
            // FindObjectsOfType returns, then loads the "_Start" scene asynchronously.
            PlayerPrefs.DeleteAll();
            var go = GameObject.FindObjectsOfType<GameObject>();
            foreach (var gameObject in go)
            {
                GameObject.Destroy(gameObject);
            }
            SceneManager.LoadSceneAsync("_Start");
        }

        /// <summary>
        /// Closing only hides the view; it stays created and subscribed for the next Show.
        /// </summary>
        private void OnCloseButtonClick()
		{
			this.Hide();
		}
    }
}

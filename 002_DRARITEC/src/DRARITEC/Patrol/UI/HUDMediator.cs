/*
 * Creates the HUD view under the UI root and mediates between it and the game models. Model events
 * for the marked quest, currency, inventory, GUI control flags, offers, clothes and teleports
 * become view updates. View events go to GuiRoot, the map, debug and collectable-info mediators,
 * or ShopExitButtonClicked. Initialize must run first: Show, Hide and SetMagicPanelsState use
 * _hudView without a null check, while SetCurrencyPanelState and SetShopExitButtonState do nothing
 * before it exists. The permanent offer button is hidden once the clothes named by _freeClothes
 * are purchased, and its window is created on first use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using DRARITEC.Audio;
using DRARITEC.Patrol.ClothesChanger;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.Tutorial.ArrowPointer;
using DRARITEC.Patrol.UI.Map;
using NGUI.AtlasGenerator;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.UI {
	public class HUDMediator : IGuiPanel {

		/// <summary>
		/// Compared against the purchased-clothes list to decide whether the permanent offer button
		/// is shown.
		/// </summary>
		private const string _freeClothes = "Prem_Alyonka_1";

		private HUDView _hudView;

        private GameObject _offerWindow;
        private PermanentOfferWindow _permanentOfferWindow;

        [Dependency]
		public PrefabsProvider PrefabsProvider {
			private get; set;
		}

		[Dependency]
		public QuestsModel QuestsModel {
			private get; set;
		}

		[Dependency]
		public OfferMediator OfferMediator {
			private get; set;
		}
		
		[Dependency]
		public AtlasList AtlasList {
			private get; set;
		}

		[Dependency]
		public ItemsDatabase ItemsDatabase {
			private get; set;
		}

		[Dependency]
		public IHelpArrowController HelpArrow {
			private get; set;
		}

		[Dependency]
		public GuiControlsManager GuiControlsManager {
			private get; set;
		}
		
		[Dependency]
		public ProjectSettingsDB ProjectSettingsDB {
			private get; set;
		}
		
		[Dependency]
		public IPlayerItemsModel PlayerItemsModel {
			private get; set;
		}

		[Dependency]
		public Camera Camera {
			get; private set;
		}

		[Dependency]
		public ISceneManager SceneManager {
			get; private set;
		}

		[Dependency]
		public CollectableGroupsDB CollectableGroupsDB {
			private get; set;
		}
		
		[Dependency]
		public ItemDB ItemDB {
			private get; set;
		}

		[Dependency]
		public CurrencyModel CurrencyModel {
			private get; set;
		}

		[Dependency]
		public ICurrentTimeProvider CurrentTimeProvider {
			private get; set;
		}

		[Dependency]
		public DebugMediator DebugMediator {
			private get; set;
		}

		[Dependency]
		public CollectableInfoMediator CollectableInfoMediator {
			private get; set;
		}
		
		[Dependency]
		public IGuiRoot GuiRoot {
			get; set;
		}
		
		[Dependency]
		public MapMediator MapMediator {
			private get; set;
		}

		[Dependency]
		public ClothesSwitcherModel ClothesSwitcherModel {
			get; set;
		}

		[Dependency]
		public AtticModel AtticModel {
			get; set;
		}

		public event Action ShopExitButtonClicked = () => { };

		private IQuest _activeQuest;

		/// <summary>
		/// Net count of SetCurrencyPanelState(true) calls minus (false) calls, floored at 0. The
		/// currency panel stays visible while the count is above 0, so several callers can each
		/// request it.
		/// </summary>
		private int _currencyPanelCallsCounter;

		public GuiPanelID GuiPanelId {
			get { return GuiPanelID.Hud; }
		}

		public void Initialize(Transform uiRoot) {

			// Instantiates the HUD prefab as a child of uiRoot and gives the view the time
			// provider before any events are wired.
			_hudView = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.HUD.Value).GetComponent<HUDView>();
			_hudView.Init(CurrentTimeProvider);
			_hudView.ExitShopButtonClicked += OnShopExitButtonClicked;

			// Read before subscribing, then applied through OnMarkedQuestChanged below so the view
			// starts with the current marked quest.
			_activeQuest = QuestsModel.GetMarkedQuest();

			QuestsModel.MarkedQuestChanged += OnMarkedQuestChanged;
			QuestsModel.QuestModelChanged += UpdateQuestView;

			OfferMediator.StartShowOfferHUD += UpdateOfferHudPanel;
			OfferMediator.OnStopActiveOffer += StopOfferPanel;

			CurrencyModel.DataUpdated += OnCurrencyModelUpdate;

			_hudView.GuiPanelShowRequested += OnGuiPanelShowRequested;
			_hudView.HudQuestProgressFinished += OnHudQuestProgressFinished;

			GuiControlsManager.StateUpdated += OnStateUpdated;

			PlayerItemsModel.Inventory.OnCollectionChanged += OnPlayerItemsChanged;
			PlayerItemsModel.Inventory.OnCapacityChanged += OnPlayerItemsChanged;

			// Second handler on the same event as OnGuiPanelShowRequested, so each request opens
			// the panel through GuiRoot and then plays its sound.
			_hudView.GuiPanelShowRequested += PlaySound;

			SceneManager.OnTeleportComplete += OnCompleteSceneLoad;

			_hudView.ShowDebugPanelButtonClicked += OnShowDebugPanelButtonClicked;
			_hudView.ShowMapButtonClicked += OnShowMapPanelButtonClicked;

			OnMarkedQuestChanged(_activeQuest);
			// The handlers only report later changes, so each control flag is replayed into the
			// view here. GetGuiControlState also stores false for IDs not yet present, and each
			// replay also reruns the scene-load refresh.
			foreach (var guiControlID in Enum.GetValues(typeof(GuiControlID))) {
				OnStateUpdated((GuiControlID)guiControlID, GuiControlsManager.GetGuiControlState((GuiControlID)guiControlID));
			}

			// Fills the inventory and charge widgets once with the current counts.
			OnPlayerItemsChanged();

            _hudView.SetShowDebugPanelButtonState(BuildSettings.IsCheatMode);

            _hudView.CollectableItemClicked += OnCollectItemClick;

            _hudView.SubscribeToPermanentOfferButton(ShowPermanentOfferWindow);

            ClothesSwitcherModel.OnClothesChanged += OnClothesModelChange;
        }

		public void SetCurrencyPanelState(bool isActive) {
			if (_hudView != null) {
				// Example: true, true, false leaves 1 and the panel stays visible. One more false
				// gives 0 and hides it, and a further false stays at 0 instead of -1. Activating
				// the panel also refreshes the currency amounts immediately.
				_currencyPanelCallsCounter = isActive ? ++_currencyPanelCallsCounter : --_currencyPanelCallsCounter;
				if (_currencyPanelCallsCounter < 0) {
					_currencyPanelCallsCounter = 0;
				}
				_hudView.SetCurrencyPanelState(_currencyPanelCallsCounter > 0);
				if (isActive) {
					OnCurrencyModelUpdate(CurrencyType.Soft);
				}
			}
		}

		public void SetShopExitButtonState(bool isActive) {
			if (_hudView != null) {
				_hudView.SetShopExitButtonState(isActive);
			}
		}

		private void OnPlayerItemsChanged() {
			_hudView.UpdateInventoryView(PlayerItemsModel.Inventory.StacksCount, PlayerItemsModel.Inventory.Capacity);

			// The notification shows when charges are at or below the threshold. With a threshold
			// of 3, three camera charges show it and four hide it.
			_hudView.ShowHideLowChargesNotification(ChargeType.Camera, PlayerItemsModel.GetCameraChargesCount <= ProjectSettingsDB.ShowLowChargesAmount);
			_hudView.ShowHideLowChargesNotification(ChargeType.Sickle, PlayerItemsModel.GetSickleChargesCount <= ProjectSettingsDB.ShowLowChargesAmount);

			_hudView.ChangeChargesLeft(ChargeType.Camera, PlayerItemsModel.GetCameraChargesCount);
			_hudView.ChangeChargesLeft(ChargeType.Sickle, PlayerItemsModel.GetSickleChargesCount);

		}

		private void OnStateUpdated(GuiControlID guiControlID, bool state) {
			_hudView.UpdateControlState(guiControlID, state);

			// Any flag change reruns the scene-load refresh because the permanent offer visibility
			// there depends on GirlsAtticSelection. This refresh also turns off the currency panel
			// and shop exit button in the view.
			OnCompleteSceneLoad(SceneManager.CurrentScene);
		}

		public void Show() {
			_hudView.gameObject.SetActive(true);
		}

		public void Hide() {
			_hudView.gameObject.SetActive(false);
		}

		/// <summary>
		/// The argument is ignored. Soft and hard amounts are both re-read, so any currency change
		/// refreshes both labels.
		/// </summary>
		private void OnCurrencyModelUpdate(CurrencyType currencyType) {
			_hudView.UpdateCurrency(CurrencyModel.GetCurrentCurrency(CurrencyType.Soft), CurrencyModel.GetCurrentCurrency(CurrencyType.Hard));
		}

		private void OnGuiPanelShowRequested(GuiPanelID guiPanelID) {
			GuiRoot.Show(guiPanelID);
		}

		private void OnMarkedQuestChanged(IQuest quest) {
			_activeQuest = quest;
			UpdateQuestView();
		}

		/// <summary>
		/// Looks the marked quest up again by ID. If QuestsModel no longer has it, the quest is
		/// cleared, the arrow is disabled and the view is shown with no quest. Otherwise each
		/// collectible gets an icon name in order: a group icon when its name matches a collectable
		/// group, otherwise the item's texture.
		/// </summary>
		private void UpdateQuestView() {
			if (_activeQuest != null) {
				var tempQuest = QuestsModel.GetQuestById(_activeQuest.Id);
				if (tempQuest == null) {
					_activeQuest = null;
					HelpArrow.DisableArrow();
					_hudView.UpdateQuestView(_activeQuest, null, AtlasList);
					return;
				}

				var list = new List<string>();
				foreach (var collectibleParam in _activeQuest.CollectibleParams) {

					var collectibleGroup = CollectableGroupsDB.GetByID(collectibleParam.CollectItemName);
					if (collectibleGroup == null) {
						list.Add(ItemDB.GetById(collectibleParam.CollectItemName).GetTextureName());
					} else {
						list.Add(ItemsDatabase.GetGroupIconName(collectibleParam.CollectItemName));
					}
				}

				_hudView.UpdateQuestView(_activeQuest, list, AtlasList);
				// Arrow placement depends on progress, so it is recomputed after every quest view
				// update.
				UpdateArrow();
			} else {
				HelpArrow.DisableArrow();
				_hudView.UpdateQuestView(_activeQuest, null, AtlasList);
			}
		}

		private void UpdateOfferHudPanel(string offerName, string hudIcon, DateTime offerEnd, DateTime offerStart) {
			_hudView.UpdateOfferPanel(offerName, hudIcon, offerEnd, offerStart, AtlasList);
		}

		private void StopOfferPanel() {
			_hudView.StopOfferPanel();
		}

		/// <summary>
		/// Points the help arrow at the quest's interactive object only when the quest is ready:
		/// text quests always, collect quests once everything is collected, and wait quests once
		/// the cooldown has passed. Quest types without a case leave the arrow as it was.
		/// </summary>
		private void UpdateArrow() {
			if (_activeQuest == null) {
				HelpArrow.DisableArrow();
			} else {
				switch (_activeQuest.QuestType) {
					case QuestType.TextDescription:
						HelpArrow.EnableArrow(_activeQuest.InteractiveObjectID);
						break;
					case QuestType.Collect:
						// All is true for an empty list, so a collect quest with no collectibles
						// counts as complete. Example: collecting 5 of 5 and 3 of 2 passes, while
						// 4 of 5 fails.
						bool questIsCompleted =  _activeQuest.CollectibleParams.All(x => x.Collected >= x.NeedToCollect);
						if (questIsCompleted) {
							HelpArrow.EnableArrow(_activeQuest.InteractiveObjectID);
						} else {
							HelpArrow.DisableArrow();
						}   
						break;
					case QuestType.WaitTime:
                        // Example: with 600 seconds to unlock, the arrow stays off at 599 seconds
                        // after TimeQuestStart and turns on from 600. The comparison uses UtcNow,
                        // so TimeQuestStart is taken as UTC.
                        var timeStart = _activeQuest.CooldownParam.TimeQuestStart;
                        var timeEnd = timeStart.AddSeconds(_activeQuest.CooldownParam.SecondsToUnlock);
                        var current = DateTime.UtcNow;
                        bool cooldownOk = timeEnd <= current;
                        if (cooldownOk) {
                            HelpArrow.EnableArrow(_activeQuest.InteractiveObjectID);
                        }
                        else {
                            HelpArrow.DisableArrow();
                        }
                        break;
				}
			}
		}

		private void OnHudQuestProgressFinished() {
			// Raised by the view when its quest progress finishes. For wait quests this enables
			// the arrow without re-checking the cooldown.
			if (_activeQuest != null && _activeQuest.QuestType == QuestType.WaitTime) {
				HelpArrow.EnableArrow(_activeQuest.InteractiveObjectID);
			}
		}

		private void PlaySound(GuiPanelID id) {
			// Panels without a case play no sound.
			switch (id) {
				case GuiPanelID.Familiarpedia:
                    Sound.Encyclopediaopen.Play(Camera.transform);
					break;
                case GuiPanelID.Mobile:
                    Sound.ButtonTap.Play(Camera.transform);
					break;
				case GuiPanelID.Inventory:
                    Sound.BackpackOpen.Play(Camera.transform);
					break;
			}
		}

		/// <summary>
		/// Runs after each teleport and after every control flag change. It sets the view's
		/// currency panel and shop exit button off directly, leaving the SetCurrencyPanelState
		/// counter unchanged. It hides the magic stone only in the attic, and it shows the
		/// permanent offer only while the free clothes are unbought and GirlsAtticSelection is on.
		/// </summary>
		private void OnCompleteSceneLoad(Teleport teleport)
		{
			_hudView.SetCurrencyPanelState(false);
			_hudView.SetShopExitButtonState(false);
			_hudView.SetActiveMagicStone(teleport != Teleport.TELEPORT_ATTIC);
			
			var onCurve = GuiControlsManager.GetGuiControlState(GuiControlID.GirlsAtticSelection);
            var clothesBought = ClothesSwitcherModel.GetAllPurchasedClothes().Any(x => x == _freeClothes);

            if (!clothesBought && onCurve)
            {
                _hudView.SetActivePermanentOffer(true);
            }
            else
            {
                _hudView.SetActivePermanentOffer(false);
            }


        }

        /// <summary>
        /// Unlike the scene-load check, this shows the offer button whenever the clothes are
        /// unbought, whatever the GirlsAtticSelection flag is.
        /// </summary>
        private void OnClothesModelChange() {

            var clothBought = ClothesSwitcherModel.GetAllPurchasedClothes().Any(x => x == _freeClothes);

            _hudView.SetActivePermanentOffer(!clothBought);
        }
        /// <summary>
        /// Same magic stone rule as on scene load: hidden only for the attic teleport.
        /// </summary>
        public void SetMagicPanelsState(Teleport teleport) {
			_hudView.SetActiveMagicStone(teleport != Teleport.TELEPORT_ATTIC);
		}

		private void OnShopExitButtonClicked() {
			ShopExitButtonClicked();
		}

		private void OnShowDebugPanelButtonClicked() {
			DebugMediator.Show();
		}

		private void OnShowMapPanelButtonClicked() {
			// SetView is called before SetActive, so the map opens with no teleport and an empty
			// string.
			MapMediator.SetView(Teleport.EMPTY, string.Empty);
			MapMediator.SetActive(true);
		}

		private void OnCollectItemClick(string itemName) {
			CollectableInfoMediator.ShowCollectableInfo(itemName);
		}

        /// <summary>
        /// Creates the window under the HUD view on first use and wires its back and bank buttons
        /// once. Later calls only reactivate the same instance, so the handlers are not added
        /// again.
        /// </summary>
        private void ShowPermanentOfferWindow() {

            if (_offerWindow == null) {

                _offerWindow = NGUITools.AddChild(_hudView.gameObject, PrefabsProvider.PermanentOfferWindow.Value);
                _permanentOfferWindow = _offerWindow.GetComponentInChildren<PermanentOfferWindow>();
                _permanentOfferWindow._backButton.OnButtonClick += HidePermanentOfferWindow;
                _permanentOfferWindow._toTheBankButton.OnButtonClick += ShowBank;
                _offerWindow.SetActive(true);

            } else {

                _offerWindow.SetActive(true);
            }
        }

        private void HidePermanentOfferWindow() {

            _offerWindow.SetActive(false);
        }

        /// <summary>
        /// Hides the offer window before asking GuiRoot to show the bank panel.
        /// </summary>
        private void ShowBank() {

            _offerWindow.SetActive(false);
            GuiRoot.Show(GuiPanelID.Bank);
        }
    }

}

/*
 * Runs the attic decoration screen: it shows and hides its view when a teleport completes, and
 * turns 3D slot clicks and view button events into changes to a decor slot's item and collectible
 * texture. A click on a slot loads that slot's saved state into the active-slot fields. The
 * storage, delivery-shop and collectible handlers then edit those fields, persist them through
 * UpdateSlotState and draw them through UpdateSlot3DView, or only draw a preview through
 * PreviewSlot3DView. Buying and skipping deliveries spend currency through the trade and currency
 * models, then refresh the storage list so the player can pick the new item.
 */
using System;
using System.Collections.Generic;
using UnityDI;
using NGUI.AtlasGenerator;
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Cinematic.TouchControllers;
using DRARITEC.Patrol.Customization;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI.Attic;
using DRARITEC.Patrol.Warning;
using UnityEngine;
using System.Linq;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.TimeManagement;

namespace DRARITEC.Patrol.UI
{
    public partial class AtticCustomizationMediator : IDependent, IGuiPanel
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it with no outside subscriber does
        /// not throw a NullReferenceException.
        /// </summary>
        public event Action OnCustomizationStarted = () => { };
        public event Action OnCustomizationEnded = () => { };
        public event Action<bool> OnZoomComplete = b => { };
        public event Action OnAnyItemSelectedInStorage = () => { };
        public event Action OnSlotCustomizationCompleteWithZoomOut = () => { };
        public event Action OnSlotCleared = () => { };
        public event Action OnAnyCollectableStackClicked = () => { };
        public event Action OnAnyCollectableConcreteItemClicked = () => { };

        /// <summary>
        /// Fixed ID under which the GUI root registers this mediator as the attic customization
        /// panel.
        /// </summary>
        public GuiPanelID GuiPanelId
        {
            get
            {
                return GuiPanelID.AtticCustomization;
            }
        }
        /// <summary>
        /// These members are filled by the UnityDI container before OnInjected runs; the getters
        /// are private, so only this class reads them.
        /// </summary>
        [Dependency]
        public PrefabsProvider PrefabsProvider { private get; set; }
        [Dependency]
        public AllertHelper AllertHelper { private get; set; }
        [Dependency]
        public TradeModel TradeModel { private get; set; }
        [Dependency]
        public AtlasList AtlasList { private get; set; }
        [Dependency]
        public ItemDB ItemDB { private get; set; }
        [Dependency]
        public ShopsSlotsModel ShopsSlotsModel { private get; set; }
        [Dependency]
        public TradeHelper TradeHelper { private get; set; }
        [Dependency]
        public ShopsModel ShopsModel { private get; set; }
        [Dependency]
        public CharacterChangeMediator CharacterChangeMediator { private get; set; }
        [Dependency]
        public ISceneManager SceneManager { private get; set; }
        [Dependency]
        public IAttic3DController Attic3DController { private get; set; }
        [Dependency]
        public IAtticMediator AtticMediator { private get; set; }
        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { private get; set; }
        [Dependency]
        public CollectionsModel CollectionsModel { private get; set; }
        [Dependency]
        public CollectableGroupsDB CollectableGroupsDB { private get; set; }
        [Dependency]
        public CurrencyModel CurrencyModel { private get; set; }
        [Dependency]
        public HUDMediator HUDMediator { private get; set; }
        [Dependency]
        public DebugMediator DebugMediator { private get; set; }
        [Dependency]
        public ShopsManager ShopsManager { private get; set; }
        [Dependency]
        public ProjectSettingsDB ProjectSettingsDB { private get; set; }
        [Dependency]
        public GuiControlsManager GuiControlsManager { private get; set; }
        [Dependency]
        public Container Container { private get; set; }
        [Dependency]
        public IGuiRoot GuiRoot { private get; set; }

        /// <summary>
        /// Working copy of the active slot: the storage ID of the item placed in it and the
        /// collectible texture name shown on it. An empty string means the slot has no item or no
        /// texture, and UpdateSlotState turns that into a remove or clear call.
        /// </summary>
        private string _activeSlotStorageID = string.Empty;
        private string _activeSlotTexture = string.Empty;
        private AcMainView _view;
        /// <summary>
        /// Set only in OnSlotClick; every later handler reads or writes the slot these two fields
        /// identify.
        /// </summary>
        private int _activeSlotIndex;
        private DecorType _activeSlotType;

        /// <summary>
        /// Subscribes to teleport and 3D controller events. Show and Hide use _view, so Initialize
        /// must have run before the first teleport completes.
        /// </summary>
        public void OnInjected()
        {
            SceneManager.OnTeleportComplete += OnCompleteSceneLoad;

            Attic3DController.SlotClicked += OnSlotClick;
            Attic3DController.OnStartZoom += OnStartZoom;
            Attic3DController.OnFinishZoomOut += OnFinishZoomOut;
        }
        public void OnDispose()
        {
            Attic3DController.OnStartZoom -= OnStartZoom;
            Attic3DController.OnFinishZoomOut -= OnFinishZoomOut;
        }

        /// <summary>
        /// Activates the view and brings it up to date with the current control states, the
        /// currency panel and the placed decor.
        /// </summary>
        public void Show()
        {
            _view.gameObject.SetActive(true);

            // Only the customization and upgrade controls are refreshed here; Initialize pushes
            // the state of every control once, and later changes arrive through StateUpdated.
            OnStateUpdated(GuiControlID.AtticCustomization, this.GuiControlsManager.GetGuiControlState(GuiControlID.AtticCustomization));
            OnStateUpdated(GuiControlID.AtticUpgrade, this.GuiControlsManager.GetGuiControlState(GuiControlID.AtticUpgrade));

            HUDMediator.SetCurrencyPanelState(true);

            SetAtticView();
        }
        /// <summary>
        /// Reverses the view activation and the currency panel toggle done in Show.
        /// </summary>
        public void Hide()
        {
            _view.gameObject.SetActive(false);

            HUDMediator.SetCurrencyPanelState(false);
        }
        /// <summary>
        /// Handler for GuiControlsManager.StateUpdated, also called directly to push a control's
        /// current state into the view.
        /// </summary>
        private void OnStateUpdated(GuiControlID guiControlID, bool state)
        {
            this._view.UpdateControlState(guiControlID, state);
        }

        /// <summary>
        /// Instantiates the customization prefab as a child of uiRoot and passes it the item
        /// prefabs, atlases and delivery settings. It then wires every view event to its handler.
        /// Must run before Show, Hide or any handler that touches _view.
        /// </summary>
        public void Initialize(Transform uiRoot)
        {
            _view = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.AtticCustomization.Value).GetComponent<AcMainView>();
            _view.Initialize(AtlasList,
                             PrefabsProvider.AcStorageItem.Value,
                             PrefabsProvider.AcShopItem.Value,
                             PrefabsProvider.AcDeliveryItem.Value,
                             PrefabsProvider.AcCollectableItem.Value,
                             ProjectSettingsDB.DeliveryShopMod,
                             ProjectSettingsDB,
                             ProjectSettingsDB.DeliveryDuration);

            _view.StartCustomizationButtonClicked += OnStartCustomizationButtonClick;
            _view.FinishCustomizationButtonClicked += OnFinishCustomizationButtonClick;
            _view.ConfirmSlotCustomizationButtonClicked += OnConfirmSlotCustomizationButtonClick;

            _view.PlayerStorageItemClicked += OnPlayerStorageItemSelected;
            _view.CollectableSelectionItemClicked += OnCollectableSelectionItemClick;
            _view.CollectableGradeSelectionItemClicked += OnSlotTextureSelected;

            _view.ClearSlotButtonClicked += OnClearSlotButtonClick;

            _view.DeliveryItemSelected += OnDeliveryItemSelected;

            _view.DeliveryShopButtonClicked += OnDeliveryShopButtonClick;
            _view.PlayerStorageButtonClicked += OnPlayerStorageButtonClick;

            _view.DeliveryShopItemSelectClicked += OnDeliveryShopItemSelectClicked;
            _view.DeliveryShopItemBuyClicked += OnDeliveryShopItemBuyClicked;

            _view.DeliveryItemTimerFinished += OnDeliveryItemTimerFinished;
            _view.DeliveryItemSkipWaitingButtonClicked += OnDeliveryItemSkipWaitingButtonClicked;

            this.GuiControlsManager.StateUpdated += OnStateUpdated;
            // Pushes the present state of every GuiControlID value, so the view starts in step
            // with the manager even for controls whose state never changes later.
            foreach (var item in Enum.GetValues(typeof(GuiControlID)).Cast<GuiControlID>())
            {
                OnStateUpdated(item, this.GuiControlsManager.GetGuiControlState(item));
            }
        }

        private void SetAtticView()
        {
            SetFramesView();
            SetVasesView();
        }

        /// <summary>
        /// Any teleport other than TELEPORT_ATTIC hides the panel, so the view is visible only
        /// while the player is in the attic.
        /// </summary>
        private void OnCompleteSceneLoad(Teleport teleport)
        {
            if (teleport == Teleport.TELEPORT_ATTIC)
            {
                Show();
            }
            else
            {
                Hide();
            }
        }

        /// <summary>
        /// The finish button is turned off while the camera zooms in on a slot, and back on only
        /// once the zoom-out has finished.
        /// </summary>
        private void OnStartZoom()
        {
            _view.SetFinishCustomizationButtonState(false);
        }
        private void OnFinishZoomOut()
        {
            _view.SetFinishCustomizationButtonState(true);
        }

        #region Event handlers
        /// <summary>
        /// Enters edit mode: enables slot interaction in the 3D controller, hides the character and
        /// HUD panels and swaps the start and finish buttons.
        /// </summary>
        private void OnStartCustomizationButtonClick()
        {
            Attic3DController.SetState(true);

            CharacterChangeMediator.Hide();
            HUDMediator.Hide();

            _view.SetStartCustomizationButtonState(false);
            _view.SetFinishCustomizationButtonState(true);

            // The zoom controller is resolved from the container on each click and not kept in a
            // field.
            var cameraZoomController = Container.Resolve<CameraZoomController>();
            cameraZoomController.ZoomFar();

            OnCustomizationStarted();
        }
        /// <summary>
        /// Undoes OnStartCustomizationButtonClick; the camera zoom is not changed here.
        /// </summary>
        private void OnFinishCustomizationButtonClick()
        {
            Attic3DController.SetState(false);

            CharacterChangeMediator.Show();
            HUDMediator.Show();

            _view.SetStartCustomizationButtonState(true);
            _view.SetFinishCustomizationButtonState(false);

            OnCustomizationEnded();
        }
        /// <summary>
        /// Commits the draft slot state and closes every editing panel.
        /// </summary>
        private void OnConfirmSlotCustomizationButtonClick()
        {
            // Persisting comes before the 3D update, and both come before the zoom-out, so the
            // slot is saved and drawn with the chosen item by the time the camera leaves it.
            UpdateSlotState();
            UpdateSlot3DView();

            Attic3DController.ZoomOut();

            _view.HideCollectableSelection();
            _view.HideTradingPanel();
            _view.HidePlayerStorage();
            _view.HideDeliveryShop();
            _view.SetConfirmSlotCustomizationButtonState(false);
            _view.SetClearSlotButtonState(false);
            _view.SetBottomPanelState(false);
            _view.SetCentralLockState(false);
            _view.HideFamiliarGradeSelection();
            _view.HidePlantGradeSelection();

            OnSlotCustomizationCompleteWithZoomOut();
        }
        /// <summary>
        /// Empties the active slot of both its item and its collectible texture.
        /// </summary>
        private void OnClearSlotButtonClick()
        {
            // Both fields are cleared first, so UpdateSlotState removes the item and the
            // collectible and UpdateSlot3DView clears the model.
            _activeSlotStorageID = string.Empty;
            _activeSlotTexture = string.Empty;

            UpdateSlotState();
            UpdateSlot3DView();

            // Rebuilt after the slot is saved, so the storage list is built from the updated slot
            // contents.
            UpdatePlayerStorageContent();

            _view.HideFamiliarGradeSelection();
            _view.HidePlantGradeSelection();
            _view.HideTradingPanel();
            _view.SetBottomPanelState(false);
            _view.SetClearSlotButtonState(false);
            _view.SetCentralLockState(false);

            OnSlotCleared();
        }

        /// <summary>
        /// Switches the left panel from the player's storage to the delivery shop for the active
        /// decor type and closes the bottom collectible panel.
        /// </summary>
        private void OnDeliveryShopButtonClick()
        {
            UpdateShopContent();

            _view.HidePlayerStorage();
            _view.SetBottomPanelState(false);
        }
        /// <summary>
        /// Switches back to the storage list; the bottom panel is opened again only if the slot
        /// holds an item.
        /// </summary>
        private void OnPlayerStorageButtonClick()
        {
            UpdatePlayerStorageContent();

            _view.HideDeliveryShop();
            _view.HideFamiliarGradeSelection();
            _view.HidePlantGradeSelection();

            UpdateBottomPanelState();
        }

        private void OnUpgradeAtticButtonClicked()
        {
            GuiRoot.IntTemp = 35;
            GuiRoot.Show(GuiPanelID.LocationUpgrade);
        }

        /// <summary>
        /// Called by the 3D controller when a slot is clicked. Makes it the active slot, loads its
        /// saved item and texture, and opens the storage list for its decor type.
        /// </summary>
        private void OnSlotClick(int slotIndex, DecorType decorType)
        {
            _activeSlotType = decorType;
            _activeSlotIndex = slotIndex;
            // Null or empty when nothing is saved for this index; the IsNullOrEmpty checks below
            // treat both as an empty slot.
            _activeSlotStorageID = GetSavedStorageIDForActiveSlot();
            _activeSlotTexture = GetSavedTextureOfActiveSlot();

            _view.SetFinishCustomizationButtonState(false);
            _view.SetConfirmSlotCustomizationButtonState(true);

            // The clear button is offered only when the slot already holds an item.
            _view.SetClearSlotButtonState(!string.IsNullOrEmpty(_activeSlotStorageID));

            UpdatePlayerStorageContent();

            UpdateBottomPanelState();

            // OnZoomComplete gets true only when the Frame slot map holds a non-empty value at the
            // clicked index.
            var result = AtticMediator.CurrentSlotsByDecorType(DecorType.Frame);
            OnZoomComplete(result.Any(x => x.Key == slotIndex && !string.IsNullOrEmpty(x.Value)));
        }

        /// <summary>
        /// Places the picked storage item into the active slot and saves it at once, without
        /// waiting for confirmation.
        /// </summary>
        private void OnPlayerStorageItemSelected(AcStorageItemDefinition customizationItem)
        {
            // Only the first storage ID of the entry is used, so picking a stack places one of its
            // copies.
            _activeSlotStorageID = customizationItem.StorageIDs[0];

            UpdateSlotState();
            UpdateSlot3DView();

            _view.SetCentralLockState(false);

            _view.HideTradingPanel();
            _view.SetClearSlotButtonState(true);
            _view.HideFamiliarGradeSelection();
            _view.HidePlantGradeSelection();

            UpdateBottomPanelState();

            OnAnyItemSelectedInStorage();
        }
        /// <summary>
        /// Shows an item that is still on its way in the slot, without saving it, and locks the
        /// central view while the preview is on.
        /// </summary>
        private void OnDeliveryItemSelected(AcDeliveryItemDefinition data)
        {
            PreviewSlot3DView(StorageIDToItemID(data.StorageID));

            _view.SetCentralLockState(true);

            _view.HideTradingPanel();
            _view.SetClearSlotButtonState(false);
            _view.SetBottomPanelState(false);
        }

        /// <summary>
        /// When a delivery countdown in the view runs out, the shop list is rebuilt so the shop
        /// reflects the change.
        /// </summary>
        private void OnDeliveryItemTimerFinished(AcDeliveryItemDefinition data)
        {
            UpdateShopContent();
        }
        /// <summary>
        /// Pays hard currency to finish a pending delivery at once. The price comes from the
        /// remaining seconds rounded up, for example 12.3 seconds is charged as 13.
        /// </summary>
        private void OnDeliveryItemSkipWaitingButtonClicked(AcDeliveryItemDefinition data)
        {
            int skipPrice = ProjectSettingsDB.GetHardCountBySeconds(Mathf.CeilToInt(data.SecondsTillDelivery));
            if (CurrencyModel.CheckIfHasEnoughCurrency(skipPrice, CurrencyType.Hard))
            {
                // Currency is spent only inside the confirmation callback. After the skip, the
                // storage list is reopened and the delivered item is selected in it.
                AllertHelper.ShowSkipCoolDown(() =>
                {
                    CurrencyModel.SpendCurrency(skipPrice, CurrencyType.Hard);

                    AtticMediator.DeliverySkip(data.StorageID);

                    OnPlayerStorageButtonClick();
                    _view.ForceSelectStorageItem(StorageIDToItemID(data.StorageID));
                });
            }
            else
            {
                // Not enough hard currency: the player is sent to the bank prompt and nothing is
                // spent.
                AllertHelper.ShowAllertToBank(CurrencyType.Hard);
            }
        }

        /// <summary>
        /// Previews a shop item in the slot without saving it and opens the trading panel for that
        /// item.
        /// </summary>
        private void OnDeliveryShopItemSelectClicked(AcShopItemDefinition data)
        {
            PreviewSlot3DView(data.ItemID);

            _view.SetCentralLockState(true);

            _view.ShowTradingPanel(data);
            _view.SetClearSlotButtonState(false);
            _view.SetBottomPanelState(false);
        }
        /// <summary>
        /// Buys one copy of a delivery shop item at the delivery price and then shows it in the
        /// player's storage.
        /// </summary>
        private void OnDeliveryShopItemBuyClicked(AcShopItemDefinition data)
        {
            var item = ItemDB.GetById(data.ItemID);

            // An empty Id from the lookup is treated as an unknown item; the purchase stops after
            // logging.
            if (string.IsNullOrEmpty(item.Id))
            {
                Debug.LogError("Can't find item with ID=" + data.ItemID + " in items database!");
                return;
            }

            Tradable tradable = item.GetComponent<Tradable>();

            if (tradable == null)
            {
                Debug.LogError("Item with ID=" + data.ItemID + " is not tradable!");
                return;
            }

            // Delivery price is the base price scaled by DeliveryShopMod and rounded up: with a
            // price of 10 and a modifier of 1.25 this gives 12.5, charged as 13.
            int modifiedPrice = Mathf.CeilToInt(tradable.Price * ProjectSettingsDB.DeliveryShopMod);
            CurrencyType currencyType = tradable.CurrencyType;

            // A result of zero means the player cannot afford even one copy at the modified price.
            int quantity = TradeHelper.GetAffordableQuantity(1, modifiedPrice, currencyType);

            if (quantity > 0)
            {
                // If TryBuy returns false, nothing else happens and no message is shown.
                if (TradeModel.TryBuy(item.Id, 1, false, false, modifiedPrice))
                {
                    // The shop for the active decor type is credited with the unmodified base
                    // price, not the delivery price paid. The bought item is then taken out of the
                    // decor shop slots.
                    ShopsModel.InvestCurrency(GetShopIDByDecorType(_activeSlotType), tradable.Price, tradable.CurrencyType);
                    ShopsSlotsModel.RemoveDecorItemIfPossible(item.Id);

                    OnPlayerStorageButtonClick();
                    _view.ForceSelectDeliveryItem(item.Id);
                }
            }
            else
            {
                // Unaffordable: the player is sent to the bank prompt for the item's currency.
                AllertHelper.ShowAllertToBank(currencyType);
            }
        }

        /// <summary>
        /// Opens a grade picker for one collectible group, mapping each star the player owns to the
        /// texture of that grade's item.
        /// </summary>
        private void OnCollectableSelectionItemClick(AcCollectableItemDefinition collectableItem)
        {
            _view.HideCollectableSelection();

            Dictionary<int, string> dic = new Dictionary<int, string>();
            // Stars 1 to 3 select ItemsId[star - 1]; star 4 always takes the group's last item.
            // For example star 2 maps to ItemsId[1]. Adding the same star twice would make
            // Dictionary.Add throw.
            foreach (var star in collectableItem.Stars)
            {
                CollectibleGroup collectibleGroup = CollectableGroupsDB.GetByID(collectableItem.CollectableGroupID);
                string itemID = string.Empty;
                if (star != 4)
                {
                    itemID = collectibleGroup.ItemsId[star - 1];
                }
                else
                {
                    itemID = collectibleGroup.ItemsId.Last();
                }

                Item item = ItemDB.GetById(itemID);

                dic.Add(star, item.GetTextureName());
            }

            // Frames open the familiar grade picker and vases the plant grade picker; other decor
            // types open no picker.
            switch (_activeSlotType)
            {
                case DecorType.Frame:
                    _view.ShowFamiliarGradeSelection(dic);
                    break;
                case DecorType.Vase:
                    _view.ShowPlantGradeSelection(dic);
                    break;
            }

            OnAnyCollectableStackClicked();
        }
        /// <summary>
        /// Sets the chosen grade texture on the active slot and redraws it. It is not saved until
        /// confirm, where UpdateSlotState writes it.
        /// </summary>
        private void OnSlotTextureSelected(string textureName)
        {
            _activeSlotTexture = textureName;

            UpdateSlot3DView();

            _view.HideFamiliarGradeSelection();
            _view.HidePlantGradeSelection();

            UpdateBottomPanelState();

            OnAnyCollectableConcreteItemClicked();
        }
        #endregion

        #region Update View Methods
        /// <summary>
        /// Builds the two lists of the storage panel from the attic storage filtered to the active
        /// decor type: ready items that are not already placed in a slot, and items whose delivery
        /// is still pending.
        /// </summary>
        private void UpdatePlayerStorageContent()
        {
            // Ready items: wrong decor types, undelivered items and items already inserted in
            // slots are dropped, and the rest is converted to view definitions and sorted.
            var conditions = AtticMediator.CurrentStorage.SortOutWrongDecorType(_activeSlotType, ItemDB)
                                                         .SortOutNotDelivered(CurrentTimeProvider.CurrentTimeUtc)
                                                         .SortOutInserted(AtticMediator.CurrentSlotsByDecorType(_activeSlotType))
                                                         .ConvertAndSort(ItemDB)
                                                         .ToList();

            // Pending deliveries: the same decor filter, keeping only items not yet delivered at
            // the current UTC time.
            var deliveryItems = AtticMediator.CurrentStorage.SortOutWrongDecorType(_activeSlotType, ItemDB)
                                                            .SortOutDelivered(CurrentTimeProvider.CurrentTimeUtc)
                                                            .ToList();

            List<AcDeliveryItemDefinition> deliveries = new List<AcDeliveryItemDefinition>();

            foreach (var item in deliveryItems)
            {
                AcDeliveryItemDefinition adid = new AcDeliveryItemDefinition();
                adid.StorageID = item.StorageId;
                Item dbItem = ItemDB.GetById(StorageIDToItemID(adid.StorageID));
                adid.TextureName = dbItem.GetTextureName();
                // Remaining time is the delivery time minus now; a value below zero is clamped to
                // 0, so the view never shows a negative countdown.
                adid.SecondsTillDelivery = (float)(item.DeliverTime - CurrentTimeProvider.CurrentTimeUtc).TotalSeconds;

                if (adid.SecondsTillDelivery < 0)
                {
                    adid.SecondsTillDelivery = 0;
                }
                deliveries.Add(adid);
            }

            _view.ShowPlayerStorage(deliveries, conditions);
            _view.HideDeliveryShop();
        }
        /// <summary>
        /// Rebuilds the delivery shop list for the active decor type from the wares it currently
        /// offers.
        /// </summary>
        private void UpdateShopContent()
        {
            // Shop slots are refreshed first, so the wares read next include any refresh that
            // became due.
            ShopsManager.RefreshDecorSlotsIfRequired(GetShopIDByDecorType(_activeSlotType));

            var decorWares = ShopsSlotsModel.GetSpawnedDecorWares(_activeSlotType);

            var acSIDs = new List<AcShopItemDefinition>();

            foreach (var decorWareID in decorWares)
            {
                AcShopItemDefinition newItem = new AcShopItemDefinition();

                Item item = ItemDB.GetById(decorWareID);

                newItem.ItemID = item.Id;
                newItem.ShopID = GetShopIDByDecorType(_activeSlotType);
                newItem.TextureName = item.GetTextureName();

                Tradable tradable = item.GetComponent<Tradable>();

                newItem.Price = tradable.Price;
                newItem.CurrencyType = tradable.CurrencyType;

                // Finds the icon for the ware's currency in the project settings; only the first
                // matching definition is used.
                newItem.CurrencyTextureName = ProjectSettingsDB.CurrencyTypeTextureDefinitions.FirstOrDefault(x => x.CurrencyType == newItem.CurrencyType).TextureName;

                acSIDs.Add(newItem);
            }

            _view.ShowDeliveryShop(acSIDs);
        }
        /// <summary>
        /// Opens the collectible picker when the active slot holds an item and closes every
        /// collectible panel when it does not.
        /// </summary>
        private void UpdateBottomPanelState()
        {
            if (!string.IsNullOrEmpty(_activeSlotStorageID))
            {
                var collectables = new List<AcCollectableItemDefinition>();
                var collectableType = GetCollectableTypeByDecorType(_activeSlotType);
                // Only groups of the collectible type matching the decor type (familiars for
                // frames, plants for vases) are listed.
                foreach (var collectable in CollectableGroupsDB.CollectibleGroups.Where(x => x.GroupType == collectableType))
                {
                    var collected = CollectionsModel.Pedia.GetStarsByName(collectable.Name);

                    // Groups for which the player has collected no stars are skipped.
                    if (collected.Count < 1)
                        continue;

                    var acCID = new AcCollectableItemDefinition();
                    acCID.CollectableGroupID = collectable.Name;
                    // The icon is always the texture of the group's last item, and the owned stars
                    // are copied into a new list.
                    var lastStarItemID = collectable.ItemsId.Last();
                    acCID.TextureName = ItemDB.GetById(lastStarItemID).GetTextureName();
                    acCID.Stars = new List<int>(collected);
                    collectables.Add(acCID);
                }

                _view.SetBottomPanelState(true);
                _view.ShowCollectableSelection(collectables);
            }
            else
            {
                _view.HideCollectableSelection();
                _view.HideFamiliarGradeSelection();
                _view.HidePlantGradeSelection();
                _view.SetBottomPanelState(false);
            }
        }
        #endregion

        #region Attic3DController interacting methods
        /// <summary>
        /// Writes the draft to the attic mediator: the item part and the collectible part are each
        /// either set or removed, depending on whether their field is empty.
        /// </summary>
        private void UpdateSlotState()
        {
            if (string.IsNullOrEmpty(_activeSlotStorageID))
            {
                AtticMediator.RemoveItemFromSlot(_activeSlotType, _activeSlotIndex);
            }
            else
            {
                AtticMediator.SetStorageItemIntoSlot(_activeSlotStorageID, _activeSlotType, _activeSlotIndex);
            }

            if (string.IsNullOrEmpty(_activeSlotTexture))
            {
                AtticMediator.ClearCollectibleForSlot(_activeSlotType, _activeSlotIndex);
            }
            else
            {
                AtticMediator.SetCollectableIntoSlot(_activeSlotTexture, _activeSlotType, _activeSlotIndex);
            }
        }
        /// <summary>
        /// Draws the draft on the 3D slot. Frames take the texture name string, which may be empty;
        /// vases take a Texture looked up from the plant groups, null when there is no texture name
        /// or no match.
        /// </summary>
        private void UpdateSlot3DView()
        {
            if (string.IsNullOrEmpty(_activeSlotStorageID))
            {
                Attic3DController.ClearModel(_activeSlotIndex, _activeSlotType);
            }
            else
            {
                Attic3DController.SetModel(_activeSlotType, _activeSlotIndex, StorageIDToItemID(_activeSlotStorageID));
            }

            // With no texture chosen, a frame receives the empty name and a vase a null texture.
            if (string.IsNullOrEmpty(_activeSlotTexture))
            {
                if (_activeSlotType == DecorType.Frame)
                {
                    Attic3DController.SetTexture(_activeSlotType, _activeSlotIndex, _activeSlotTexture);
                }

                if (_activeSlotType == DecorType.Vase)
                {
                    Texture texture = null;
                    Attic3DController.SetTexture(_activeSlotType, _activeSlotIndex, texture);
                }
            }
            else
            {
                if (_activeSlotType == DecorType.Frame)
                {
                    Attic3DController.SetTexture(_activeSlotType, _activeSlotIndex, _activeSlotTexture);
                }

                if (_activeSlotType == DecorType.Vase)
                {
                    Texture texture = GetTextureByItemSprite(_activeSlotTexture);
                    if (texture != null)
                    {
                        Attic3DController.SetTexture(_activeSlotType, _activeSlotIndex, texture);
                    }
                    else
                    {
                        Attic3DController.SetTexture(_activeSlotType, _activeSlotIndex, texture);
                    }
                }
            }
        }
        /// <summary>
        /// Draws an item on the active slot without saving it; the slot's current texture is
        /// applied in the same way as in UpdateSlot3DView.
        /// </summary>
        private void PreviewSlot3DView(string itemID)
        {
            Attic3DController.SetModel(_activeSlotType, _activeSlotIndex, itemID);

            if (_activeSlotType == DecorType.Frame)
            {
                Attic3DController.SetTexture(_activeSlotType, _activeSlotIndex, _activeSlotTexture);
            }

            if (_activeSlotType == DecorType.Vase)
            {
                Texture texture = GetTextureByItemSprite(_activeSlotTexture);
                if (texture != null)
                {
                    Attic3DController.SetTexture(_activeSlotType, _activeSlotIndex, texture);
                }
                else
                {
                    Attic3DController.SetTexture(_activeSlotType, _activeSlotIndex, texture);
                }
            }
        }
        #endregion

        #region Convertion methods
        /// <summary>
        /// Frames map to familiars and vases to plants; any other decor type falls back to
        /// familiars.
        /// </summary>
        private CollectibleGroup.CollectibleGroupType GetCollectableTypeByDecorType(DecorType decorType)
        {
            switch (decorType)
            {
                case DecorType.Frame:
                    return CollectibleGroup.CollectibleGroupType.Familiars;
                case DecorType.Vase:
                    return CollectibleGroup.CollectibleGroupType.Plants;
            }
            return CollectibleGroup.CollectibleGroupType.Familiars;
        }
        /// <summary>
        /// Frames map to the Photo shop, vases to the Garden shop, and any other decor type to
        /// Main.
        /// </summary>
        private ShopID GetShopIDByDecorType(DecorType decorType)
        {
            switch (decorType)
            {
                case DecorType.Frame:
                    return ShopID.Photo;
                case DecorType.Vase:
                    return ShopID.Garden;
            }
            return ShopID.Main;
        }
        /// <summary>
        /// Looks up the saved storage ID for the active index. When no entry matches,
        /// FirstOrDefault returns the default pair, whose Value is null.
        /// </summary>
        private string GetSavedStorageIDForActiveSlot()
        {
            var dic = AtticMediator.CurrentSlotsByDecorType(_activeSlotType);
            return dic.FirstOrDefault(x => x.Key == _activeSlotIndex).Value;
        }
        /// <summary>
        /// Same lookup as above, but in the map of collectible textures saved per slot.
        /// </summary>
        private string GetSavedTextureOfActiveSlot()
        {
            var dic = AtticMediator.CurrentSlotCollectiblesByDecorType(_activeSlotType);
            return dic.FirstOrDefault(x => x.Key == _activeSlotIndex).Value;
        }
        /// <summary>
        /// Linear scan of the attic storage; returns an empty string when the storage ID is not
        /// found.
        /// </summary>
        private string StorageIDToItemID(string storageID)
        {
            foreach (var pair in AtticMediator.CurrentStorage)
            {
                if (pair.StorageId == storageID)
                {
                    return pair.ItemId;
                }
            }

            return string.Empty;
        }
        /// <summary>
        /// Searches plant groups only, for the first item whose texture name equals spriteID, and
        /// returns null when none matches.
        /// </summary>
        private Texture GetTextureByItemSprite(string spriteID)
        {
            Texture texture = null;
            foreach (var group in CollectableGroupsDB.CollectibleGroups.Where(x => x.GroupType == CollectibleGroup.CollectibleGroupType.Plants))
            {
                foreach (var itemId in group.ItemsId)
                {
                    var item = ItemDB.GetById(itemId);

                    if (item.GetTextureName() == spriteID)
                    {
                        // An item with at most one star uses the group's Texture, and one with
                        // more stars the group's MiniGamePhoto.
                        texture = item.GetStarsIfExists() <= 1 ? group.Texture : group.MiniGamePhoto;
                        return texture;
                    }
                }
            }
            return texture;
        }
        #endregion
    }
}

/*
 * Runs the in-game shops: it keeps lists of the 3D shops and shop slots that register themselves,
 * and drives entering a shop, filling its slots with wares, selling a chosen ware and leaving.
 * Entering a shop refreshes timed tool and decor slots, sets up every slot of that shop, and
 * starts the camera and fade sequence through ShopEnterExitController. A slot click builds a
 * ShopWare and opens a transaction on ShopTransactionMediator. Its result events come back here,
 * where a purchase is charged, credited to the shop and the slot is marked sold out. _activeShop
 * and _slotInTransactionID are the shared state that ties these steps together.
 */
namespace DRARITEC.Patrol.Data.Managers
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;

    using DRARITEC.Patrol.Data.Definition;
    using DRARITEC.Patrol.Data.Definition.Upgrade;
    using DRARITEC.Patrol.Data.Models;
    using DRARITEC.Patrol.Interactivity.Character;
    using DRARITEC.Patrol.InteractiveObject;
    using DRARITEC.Patrol.InputCasting;
    using DRARITEC.Patrol.Items;
    using DRARITEC.Patrol.QuestScenarios.Actions;
    using DRARITEC.Patrol.SceneManagement;
    using DRARITEC.Patrol.System;
    using DRARITEC.Patrol.Trade;
    using DRARITEC.Patrol.UI;
    using DRARITEC.Patrol.Customization;

    using UnityDI;
    using UnityEngine;
    using DRARITEC.Patrol.TimeManagement;

    /// <summary>
    /// Reached through dependency injection: the [Dependency] properties are filled in first, then
    /// OnInjected builds the lists and helper controllers, so no registration or shop call works
    /// before OnInjected has run.
    /// </summary>
    public class ShopsManager : IDependent
    {
        /// <summary>
        /// Name of the teleport point in the city scene used when EnterShop is asked for a shop
        /// that is not registered yet.
        /// </summary>
        private const string _mainShopTeleportName = "MainShopTeleport";

        /// <summary>
        /// Shops currently in the loaded scene; EnterShop can only open a shop that is in this
        /// list.
        /// </summary>
        private List<Shop3D> _shops;

        /// <summary>
        /// Slot objects currently in the scene, matched to slot definitions by SlotID when a shop
        /// is set up and after a purchase.
        /// </summary>
        private List<ShopSlot> _shopSlots;

        /// <summary>
        /// Shop the player is in; set by EnterShop and read by the transaction, exit and hard-shop
        /// handlers, which assume it is non-null.
        /// </summary>
        private Shop3D _activeShop;

        private ShopEnterExitController _enterExitController;

        private ShopWaresAvailabilityController _waresAvailabilityController;

        private ShopSlotsSetupController _slotsSetupController;

        /// <summary>
        /// SlotID of the slot whose transaction is open, or -1 when none is; DisposeTransaction
        /// puts it back to -1.
        /// </summary>
        private int _slotInTransactionID = -1;

        /// <summary>
        /// Set with teleportToShopIdCache when EnterShop had to load the city scene first;
        /// OnFinishShopRegistration reads both to enter the shop once it registers.
        /// </summary>
        private bool teleportToShopAfterRegistration;

        private ShopID teleportToShopIdCache;

        /// <summary>
        /// The events start with empty delegates, so they can be raised without a null check even
        /// when nothing has subscribed.
        /// </summary>
        public event Action<ShopID> OnShopEnter = delegate (ShopID shopID) { };

        public event Action<ShopSlotType> OnSlotSelected = delegate (ShopSlotType shopSlotType) { };

        public event Action<ShopID> OnShopExited = delegate (ShopID sid) { };

        [Dependency]
        public FaderMediator FaderMediator { private get; set; }

        [Dependency]
        public PlayerModel PlayerModel { private get; set; }

        [Dependency]
        public PrefabsProvider PrefabsProvider { private get; set; }

        [Dependency]
        public Input3dCaster Input3DCaster { private get; set; }

        [Dependency]
        public CharacterControl CharacterControl { private get; set; }

        [Dependency]
        public Shop2DMediator Shop2DMediator { private get; set; }

        [Dependency]
        public ShopsModel ShopsModel { private get; set; }

        [Dependency]
        public ShopTransactionMediator ShopTransactionMediator { private get; set; }

        [Dependency]
        public ItemDB ItemDB { private get; set; }

        [Dependency]
        public TradeHelper TradeHelper { private get; set; }

        [Dependency]
        public TradeModel TradeModel { private get; set; }

        [Dependency]
        public ShopSlotsDB ShopSlotsDB { private get; set; }

        [Dependency]
        public ToolsModel ToolsModel { private get; set; }

        [Dependency]
        public IGuiRoot GuiRoot { private get; set; }

        [Dependency]
        public UnityEngine.Camera Camera { private get; set; }

        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { private get; set; }

        [Dependency]
        public ShopsSlotsModel ShopsSlotsModel { private get; set; }

        [Dependency]
        public HardShopMediator HardShopMediator { private get; set; }

        [Dependency]
        public AtticSlotCountDB AtticSlotCountDB { private get; set; }

        [Dependency]
        public AtticModel AtticModel { private get; set; }

        [Dependency]
        public IAtticMediator AtticMediator { private get; set; }

        [Dependency]
        public HUDMediator HUDMediator { private get; set; }

        [Dependency]
        public IRuntimeTimer RuntimeTimer { private get; set; }

        [Dependency]
        public ProjectSettingsDB ProjectSettingsDB { private get; set; }

        [Dependency]
        public ShopsDB ShopsDB { private get; set; }

        [Dependency]
        public ISceneManager SceneManager { private get; set; }

        [Dependency]
        public PlayerSpawnModel PlayerSpawnModel { private get; set; }

        /// <summary>
        /// Runs once the injected properties are set, because the controllers below are built from
        /// them.
        /// </summary>
        public void OnInjected()
        {
            _shops = new List<Shop3D>();
            _shopSlots = new List<ShopSlot>();
            _enterExitController = new ShopEnterExitController(FaderMediator, Input3DCaster, CharacterControl, PlayerSpawnModel);
            _waresAvailabilityController = new ShopWaresAvailabilityController(ToolsModel, ItemDB);
            _slotsSetupController =
                new ShopSlotsSetupController(TradeHelper, ShopsSlotsModel, _waresAvailabilityController, ProjectSettingsDB);
            
            // A scene teleport resets shop camera and input state, so a shop left by teleport does
            // not keep its camera active.
            SceneManager.OnTeleportStarted += OnTeleportComplete;
            HUDMediator.ShopExitButtonClicked += OnExitClick;
        }

        /// <summary>
        /// Restores the normal view when a teleport starts: outlines go off, and if a shop was
        /// entered, input casting returns to the main camera, the shop camera is hidden and the
        /// character can move again.
        /// </summary>
        private void OnTeleportComplete(Teleport teleport)
        {
            Shader.SetGlobalFloat("_OutlineEnabled", 0.0f);
            // _activeShop is not cleared on exit, so this runs whenever any shop has been entered
            // since injection.
            if (_activeShop != null)
            {
                Input3DCaster.ResetCamera();
                _activeShop.ShopCamera.gameObject.SetActive(false);
                Camera.enabled = true;
                CharacterControl.CanMove = true;
            }
        }

        #region Registration

        /// <summary>
        /// Adds a shop and listens to its slot, exit, sell and hard-shop clicks; a shop already in
        /// the list is logged and ignored, which also stops its handlers from being attached twice.
        /// </summary>
        public void RegisterShop(Shop3D shop3D)
        {
            if (_shops.Contains(shop3D))
            {
                UnityEngine.Debug.LogError("Can't registed shop with ID=" + shop3D.ShopID +
                    " because it's already registered!");
                return;
            }

            _shops.Add(shop3D);
            shop3D.SlotClicked += OnSlotClick;
            shop3D.ExitClicked += OnExitClick;
            shop3D.SellClicked += OnSellClick;
            shop3D.HardShopClicked += OnHardShopClick;
        }

        /// <summary>
        /// Reverses RegisterShop; unregistering a shop that was never registered only logs an
        /// error.
        /// </summary>
        public void UnregisterShop(Shop3D shop3D)
        {
            if (!_shops.Contains(shop3D))
            {
                UnityEngine.Debug.LogError("Can't unregisted shop with ID=" + shop3D.ShopID +
                    " because it's not registered!");
                return;
            }

            _shops.Remove(shop3D);
            shop3D.SlotClicked -= OnSlotClick;
            shop3D.ExitClicked -= OnExitClick;
            shop3D.SellClicked -= OnSellClick;
            shop3D.HardShopClicked -= OnHardShopClick;
        }

        /// <summary>
        /// Slots are kept apart from shops and looked up by SlotID; a duplicate registration is
        /// logged and skipped.
        /// </summary>
        public void RegisterShopSlot(ShopSlot shopSlot)
        {
            if (_shopSlots.Contains(shopSlot))
            {
                UnityEngine.Debug.LogError("Can't registed shop slot with ID=" + shopSlot.SlotID
                    + " because it's already registered!");
                return;
            }

            _shopSlots.Add(shopSlot);
        }

        public void UnregisterShopSlot(ShopSlot shopSlot)
        {
            if (!_shopSlots.Contains(shopSlot))
            {
                UnityEngine.Debug.LogError("Can't unregisted shop slot with ID=" + shopSlot.SlotID
                    + " because it's not registered!");
                return;
            }

            _shopSlots.Remove(shopSlot);
        }

        #endregion

        /// <summary>
        /// Opens a shop by ID. If no registered shop matches, the ID is cached and the city scene
        /// is loaded at the main shop teleport; OnFinishShopRegistration then calls this again once
        /// that shop registers.
        /// </summary>
        public void EnterShop(ShopID shopID, bool spawnNearShop = false)
        {
            var shop = _shops.FirstOrDefault(x => x.ShopID == shopID);
            if (shop == null)
            {
                UnityEngine.Debug.LogError("Can't find shop with ID=" + shopID + " in registered shops!");
                teleportToShopAfterRegistration = true;
                teleportToShopIdCache = shopID;
                SceneManager.LoadScene(Teleport.TELEPORT_CITY, _mainShopTeleportName);
                return;
            }

            OnShopEnter(shopID);

            Shader.SetGlobalFloat("_OutlineEnabled", 1.0f);

            _activeShop = shop;

            // Hard shop access compares the shop's level against the upgrade requirement, e.g.
            // level 2 with requirement 2 allows it and level 1 does not; this reads the level
            // before UpdateShopLevelIfRequired runs below.
            var availableHardShopLevel = ShopsModel.GetShopLevel(shopID);
            var requiredHardShopLevel = ShopsDB.GetShopUpgradesData(shopID).HardShopLevelRequirement;
            var canUseHardShop = availableHardShopLevel >= requiredHardShopLevel;
            _activeShop.Enter(PlayerModel.GetCharacterPrefab(PlayerModel.Character, CharacterPlace.Shop), canUseHardShop);
            // The level update comes before the refreshes and SetupSlot, because
            // CheckIfSlotIsEnabled reads the shop level to decide which slots are enabled.
            ShopsModel.UpdateShopLevelIfRequired(_activeShop.ShopID);
            // Timed refreshes run before the slots are set up, so a slot whose timer has expired
            // shows its restocked state straight away.
            RefreshToolSlotsIfRequired();
            RefreshDecorSlotsIfRequired(_activeShop.ShopID);

            var shopSlotIDs = ShopSlotsDB.GetSlotIDsByShopID(shopID);
            foreach (var slotID in shopSlotIDs)
            {
                SetupSlot(slotID);
            }

            // The exit button and currency panel appear one second later, after the enter sequence
            // has started.
            RuntimeTimer.Invoke(() =>
                {
                    HUDMediator.SetShopExitButtonState(true);
                    HUDMediator.SetCurrencyPanelState(true);
                },
                1f);

            _enterExitController.RunEnterSequence(Camera, _activeShop.ShopCamera, spawnNearShop);
        }

        /// <summary>
        /// Restocks every enabled decor slot of the Photo and Garden shops at once, whatever its
        /// refresh timestamp, picking a new ware for each in the same way
        /// RefreshDecorSlotsIfRequired does.
        /// </summary>
        public void DEBUG_RefreshShopSlots()
        {
            var photoShopSlots = ShopSlotsDB.GetSlotIDsByShopID(ShopID.Photo);
            var gardenShopSlots = ShopSlotsDB.GetSlotIDsByShopID(ShopID.Garden);
            foreach (var slotID in photoShopSlots)
            {
                var shopSlotType = ShopSlotsDB.GetShopSlotType(slotID);
                if (shopSlotType != ShopSlotType.Decor)
                {
                    continue;
                }

                if (!CheckIfSlotIsEnabled(slotID))
                {
                    continue;
                }

                ShopsSlotsModel.UpdateSlotRefreshTimestamp(slotID);
                ShopsSlotsModel.SetSlotSoldOut(slotID, false);
                var slotData = ShopSlotsDB.GetDecorShopSlot(slotID);
                var wareID = _waresAvailabilityController.GetDecorWare(slotData.DecorType, slotData.CurrencyType, GetDecorExceptionsList(slotData));
                ShopsSlotsModel.SetDecorSlotWare(slotData.SlotID, wareID);
            }

            foreach (var slotID in gardenShopSlots)
            {
                var shopSlotType = ShopSlotsDB.GetShopSlotType(slotID);
                if (shopSlotType != ShopSlotType.Decor)
                {
                    continue;
                }

                if (!CheckIfSlotIsEnabled(slotID))
                {
                    continue;
                }

                ShopsSlotsModel.UpdateSlotRefreshTimestamp(slotID);
                ShopsSlotsModel.SetSlotSoldOut(slotID, false);
                var slotData = ShopSlotsDB.GetDecorShopSlot(slotID);
                var wareID = _waresAvailabilityController.GetDecorWare(slotData.DecorType, slotData.CurrencyType, GetDecorExceptionsList(slotData));
                ShopsSlotsModel.SetDecorSlotWare(slotData.SlotID, wareID);
            }
        }

        /// <summary>
        /// For each enabled decor slot of the shop whose refresh time has come, moves the refresh
        /// timestamp on, clears sold out and stores a new ware. The ware excludes decor already in
        /// other slots and items the attic already holds up to its limit. Slots whose time has not
        /// come keep their current ware.
        /// </summary>
        public void RefreshDecorSlotsIfRequired(ShopID shopID)
        {
            var slotIDs = ShopSlotsDB.GetSlotIDsByShopID(shopID);
            foreach (var slotID in slotIDs)
            {
                var slotType = ShopSlotsDB.GetShopSlotType(slotID);
                if (slotType != ShopSlotType.Decor)
                {
                    continue;
                }

                if (!CheckIfSlotIsEnabled(slotID))
                {
                    continue;
                }

                var slotState = ShopsSlotsModel.GetDecorShopSlotState(slotID);
                if (CurrentTimeProvider.CurrentTimeUtc >= slotState.RefreshTimestamp)
                {
                    ShopsSlotsModel.UpdateSlotRefreshTimestamp(slotID);
                    ShopsSlotsModel.SetSlotSoldOut(slotID, false);
                    var slotData = ShopSlotsDB.GetDecorShopSlot(slotID);
                    var wareID = _waresAvailabilityController.GetDecorWare(slotData.DecorType, slotData.CurrencyType, GetDecorExceptionsList(slotData));
                    ShopsSlotsModel.SetDecorSlotWare(slotData.SlotID, wareID);
                }
            }
        }

        /// <summary>
        /// Called by a shop when it finishes registering; enters it only if it is the shop
        /// EnterShop was waiting for, and clears the flag first so a later registration does not
        /// enter it again.
        /// </summary>
        public void OnFinishShopRegistration(Shop3D shop3d)
        {
            if (teleportToShopIdCache == shop3d.ShopID && teleportToShopAfterRegistration)
            {
                teleportToShopAfterRegistration = false;
                EnterShop(shop3d.ShopID);
            }
        }

        /// <summary>
        /// Finds the scene slot for a definition; a slot that fails the level check is disabled and
        /// not filled, and the others are filled according to their definition type.
        /// </summary>
        private void SetupSlot(int slotID)
        {
            var slot = _shopSlots.FirstOrDefault(x => x.SlotID == slotID);
            if (slot == null)
            {
                UnityEngine.Debug.LogError("Can't find slot with ID=" + slotID + " in registered slots list!");
                return;
            }

            if (!CheckIfSlotIsEnabled(slotID))
            {
                slot.SetSlotIsEnabled(false);
                return;
            }

            slot.SetSlotIsEnabled(true);
            var slotType = ShopSlotsDB.GetShopSlotType(slotID);
            switch (slotType)
            {
                case ShopSlotType.Infinite:
                    _slotsSetupController.SetupInfiniteSlot(slot, ShopSlotsDB.GetIniniteShopSlot(slotID));
                    break;
                case ShopSlotType.Tool:
                    _slotsSetupController.SetupToolSlot(slot, ShopSlotsDB.GetToolShopSlot(slotID));
                    break;
                case ShopSlotType.Decor:
                    _slotsSetupController.SetupDecorSlot(slot, ShopSlotsDB.GetDecorShopSlot(slotID));
                    break;
            }
        }

        /// <summary>
        /// A slot is enabled when the level of the shop named in its definition is at least
        /// MinimalShopLevel, e.g. required 3 and current 2 gives false. A type with no matching
        /// definition also gives false.
        /// </summary>
        private bool CheckIfSlotIsEnabled(int slotID)
        {
            var requiredShopLevel = 0;
            var currentShopLevel = 0;

            var type = ShopSlotsDB.GetShopSlotType(slotID);
            IShopSlotDefinition slotDefinition = null;
            switch (type)
            {
                case ShopSlotType.Infinite:
                    slotDefinition = ShopSlotsDB.GetIniniteShopSlot(slotID);
                    break;
                case ShopSlotType.Tool:
                    slotDefinition = ShopSlotsDB.GetToolShopSlot(slotID);
                    break;
                case ShopSlotType.Decor:
                    slotDefinition = ShopSlotsDB.GetDecorShopSlot(slotID);
                    break;
            }

            if (slotDefinition == null)
            {
                return false;
            }

            requiredShopLevel = slotDefinition.MinimalShopLevel;
            currentShopLevel = ShopsModel.GetShopLevel(slotDefinition.ShopID);

            return currentShopLevel >= requiredShopLevel;
        }

        /// <summary>
        /// Builds the list of item IDs a new decor ware must not be. It holds the decor wares
        /// already placed in slots of this decor type, plus every attic item whose stored count has
        /// reached the attic limit for this decor type at the current attic level.
        /// </summary>
        private List<string> GetDecorExceptionsList(DecorShopSlotDefinition slotData)
        {
            var exceptionsList = new List<string>();
            exceptionsList.AddRange(ShopsSlotsModel.GetSpawnedDecorWares(slotData.DecorType));
            // The limit is looked up by attic level first, then by the slot's decor type.
            var atticSlotLimit = AtticSlotCountDB.SlotCounts[AtticModel.Level][slotData.DecorType];
            var atticItemCounter = new Dictionary<string, int>();
            // Counts copies per item ID over the whole attic storage, e.g. storage A, A, B gives
            // A=2 and B=1.
            using (var storageEnumerator = AtticMediator.CurrentStorage.GetEnumerator())
            {
                while (storageEnumerator.MoveNext())
                {
                    var itemInStorage = storageEnumerator.Current;
                    if (atticItemCounter.ContainsKey(itemInStorage.ItemId))
                    {
                        atticItemCounter[itemInStorage.ItemId]++;
                    }
                    else
                    {
                        atticItemCounter.Add(itemInStorage.ItemId, 1);
                    }
                }
            }

            using (var counterDictEnumerator = atticItemCounter.GetEnumerator())
            {
                while (counterDictEnumerator.MoveNext())
                {
                    var keyValuePair = counterDictEnumerator.Current;
                    // With a limit of 2, A (2 copies) is excluded and B (1 copy) can still be
                    // offered.
                    if (keyValuePair.Value >= atticSlotLimit)
                    {
                        exceptionsList.Add(keyValuePair.Key);
                    }
                }
            }

            return exceptionsList;
        }

        /// <summary>
        /// For each enabled tool slot of the active shop whose refresh time has passed, moves the
        /// timestamp on and clears sold out. The ware itself is not stored here, since OpenToolSlot
        /// asks for a tool ware when the slot is clicked.
        /// </summary>
        private void RefreshToolSlotsIfRequired()
        {
            var slotIDs = ShopSlotsDB.GetSlotIDsByShopID(_activeShop.ShopID);
            foreach (var slotID in slotIDs)
            {
                var slotType = ShopSlotsDB.GetShopSlotType(slotID);
                if (slotType != ShopSlotType.Tool)
                {
                    continue;
                }

                if (!CheckIfSlotIsEnabled(slotID))
                {
                    continue;
                }

                var slotState = ShopsSlotsModel.GetToolShopSlotState(slotID);
                if (CurrentTimeProvider.CurrentTimeUtc >= slotState.RefreshTimestamp)
                {
                    ShopsSlotsModel.UpdateSlotRefreshTimestamp(slotID);
                    ShopsSlotsModel.SetSlotSoldOut(slotID, false);
                }
            }
        }

        /// <summary>
        /// Opens the transaction that fits the clicked slot's type; OnSlotSelected is raised
        /// afterwards even if opening failed and only logged.
        /// </summary>
        private void OnSlotClick(int slotID)
        {
            var slotType = ShopSlotsDB.GetShopSlotType(slotID);
            switch (slotType)
            {
                case ShopSlotType.Infinite:
                    OpenInfiniteSlot(ShopSlotsDB.GetIniniteShopSlot(slotID));
                    break;
                case ShopSlotType.Tool:
                    OpenToolSlot(ShopSlotsDB.GetToolShopSlot(slotID));
                    break;
                case ShopSlotType.Decor:
                    OpenDecorSlot(ShopSlotsDB.GetDecorShopSlot(slotID));
                    break;
            }
            OnSlotSelected(slotType);
        }

        /// <summary>
        /// Offers an item with a fixed ID from a slot that is never marked sold out. The stack size
        /// is passed as stock, while the quantity offered is what TradeHelper.GetAffordableQuantity
        /// returns for that stack, price and currency.
        /// </summary>
        private void OpenInfiniteSlot(InfiniteShopSlotDefinition slotData)
        {
            var shopWare = new ShopWare();
            shopWare.ID = slotData.ItemID;
            var item = ItemDB.GetById(shopWare.ID);
            // The lookup result counts as missing when its Id is null or empty; the transaction is
            // then not started.
            if (string.IsNullOrEmpty(item.Id))
            {
                UnityEngine.Debug.LogError("Can't find item with ID=" + shopWare.ID + " in items database!");
                return;
            }

            var tradable = item.GetComponent<Tradable>();
            if (tradable == null)
            {
                UnityEngine.Debug.LogError("Item with ID=" + shopWare.ID + " is not tradable!");
                return;
            }

            shopWare.Price = tradable.Price;
            shopWare.CurrencyType = tradable.CurrencyType;

            var originStorageQty = slotData.StackQuantity;
            shopWare.Quantity = TradeHelper.GetAffordableQuantity(slotData.StackQuantity, shopWare.Price, shopWare.CurrencyType);
            shopWare.IsCollectable = false;
            shopWare.TextureName = item.GetTextureName();
            shopWare.Stars = 1;

            // Remembered so the confirm and iterate handlers know which slot the open transaction
            // belongs to.
            _slotInTransactionID = slotData.SlotID;

            StartTransaction(shopWare, originStorageQty, ShopTransactionType.Buy);
        }

        /// <summary>
        /// Tool wares are chosen when the slot is clicked through the availability controller for
        /// the slot's tool type; the stock is one and the quantity offered is the affordable part
        /// of one.
        /// </summary>
        private void OpenToolSlot(ToolShopSlotDefinition slotData)
        {
            var shopWare = new ShopWare();
            shopWare.ID = _waresAvailabilityController.GetToolWare(slotData.ToolType);
            shopWare.Quantity = 1;

            var item = ItemDB.GetById(shopWare.ID);
            if (string.IsNullOrEmpty(item.Id))
            {
                UnityEngine.Debug.LogError("Can't find item with ID=" + shopWare.ID + " in items database!");
                return;
            }

            var tradable = item.GetComponent<Tradable>();
            if (tradable == null)
            {
                UnityEngine.Debug.LogError("Item with ID=" + shopWare.ID + " is not tradable!");
                return;
            }

            shopWare.TextureName = item.GetTextureName();
            shopWare.Price = tradable.Price;
            shopWare.CurrencyType = tradable.CurrencyType;

            shopWare.Quantity = TradeHelper.GetAffordableQuantity(1, shopWare.Price, shopWare.CurrencyType);
            var originStorageQty = 1;
            shopWare.IsCollectable = false;
            shopWare.Stars = 1;

            _slotInTransactionID = slotData.SlotID;

            StartTransaction(shopWare, originStorageQty, ShopTransactionType.Buy);
        }

        /// <summary>
        /// Sells the ware stored for this decor slot by the last refresh; once the slot is bought
        /// its ware ID is set to an empty string, and the item lookup below then fails and only
        /// logs.
        /// </summary>
        private void OpenDecorSlot(DecorShopSlotDefinition slotData)
        {
            var shopWare = new ShopWare();
            shopWare.ID = ShopsSlotsModel.GetDecorShopSlotState(slotData.SlotID).WareID;
            shopWare.Quantity = 1;

            var item = ItemDB.GetById(shopWare.ID);
            if (string.IsNullOrEmpty(item.Id))
            {
                UnityEngine.Debug.LogError("Can't find item with ID=" + shopWare.ID + " in items database!");
                return;
            }

            var tradable = item.GetComponent<Tradable>();
            if (tradable == null)
            {
                UnityEngine.Debug.LogError("Item with ID=" + shopWare.ID + " is not tradable!");
                return;
            }

            shopWare.TextureName = item.GetTextureName();
            shopWare.Price = tradable.Price;
            shopWare.CurrencyType = tradable.CurrencyType;

            shopWare.Quantity = TradeHelper.GetAffordableQuantity(1, shopWare.Price, shopWare.CurrencyType);
            var originStorageQty = 1;
            shopWare.IsCollectable = false;
            shopWare.Stars = 1;

            _slotInTransactionID = slotData.SlotID;

            StartTransaction(shopWare, originStorageQty, ShopTransactionType.Buy);
        }

        /// <summary>
        /// Subscribes to the mediator's result events for one transaction; every call must be
        /// matched by DisposeTransaction, or a later transaction would run these handlers twice.
        /// </summary>
        private void StartTransaction(ShopWare ware, int stockQuantity, ShopTransactionType transactionType)
        {
            ShopTransactionMediator.TransactionConfirmed += OnTransactionConfirmed;
            ShopTransactionMediator.TransactionCancelled += OnTransactionCancelled;
            ShopTransactionMediator.IterateLeftButtonClicked += OnIterateLeftButtonClicked;
            ShopTransactionMediator.IterateRightButtonClicked += OnIterateRightButtonClicked;

            // The iterate flag is true only when the active shop has more than one active slot,
            // e.g. one active slot gives false and two give true.
            int activeShopSlots = 0;
            if (_activeShop != null)
                activeShopSlots = _activeShop.GetActiveShopSlotsCount();

            ShopTransactionMediator.StartTransaction(ware, stockQuantity, transactionType, activeShopSlots > 1, false);
        }

        /// <summary>
        /// A confirmed buy goes through TradeModel.TryBuy; only on success is the cost credited to
        /// the shop, the slot updated and the handlers removed. The camera zooms out in every case.
        /// </summary>
        private void OnTransactionConfirmed(string itemID, int quantity, ShopTransactionType transactionType)
        {
            if (transactionType == ShopTransactionType.Buy)
            {
                var purchaseResult = TradeModel.TryBuy(itemID, quantity, true, false, 0);
                if (purchaseResult)
                {
                    // This order matters: DisposeTransaction resets _slotInTransactionID to -1,
                    // and UpdateSlotAfterTransaction needs it first.
                    MakeInvestment(itemID, quantity);
                    UpdateSlotAfterTransaction();
                    DisposeTransaction();
                }
            }

            _activeShop.CameraZoomOut();
        }

        /// <summary>
        /// Cancelling removes the handlers and resets the slot ID, so the next click starts a new
        /// transaction.
        /// </summary>
        private void OnTransactionCancelled()
        {
            DisposeTransaction();
            _activeShop.CameraZoomOut();
        }

        /// <summary>
        /// Moves to the neighbouring active slot of the current one; the slot ID is read before
        /// DisposeTransaction resets it.
        /// </summary>
        private void OnIterateLeftButtonClicked()
        {
            _activeShop.SelectNextActiveSlotIfAvailable(_slotInTransactionID, true);
            DisposeTransaction();
        }

        private void OnIterateRightButtonClicked()
        {
            _activeShop.SelectNextActiveSlotIfAvailable(_slotInTransactionID, false);
            DisposeTransaction();
        }


        /// <summary>
        /// Undoes StartTransaction's subscriptions and marks that no slot is in a transaction.
        /// </summary>
        private void DisposeTransaction()
        {
            _slotInTransactionID = -1;
            ShopTransactionMediator.TransactionConfirmed -= OnTransactionConfirmed;
            ShopTransactionMediator.TransactionCancelled -= OnTransactionCancelled;
            ShopTransactionMediator.IterateLeftButtonClicked -= OnIterateLeftButtonClicked;
            ShopTransactionMediator.IterateRightButtonClicked -= OnIterateRightButtonClicked;
        }

        /// <summary>
        /// Tool and decor slots become sold out and their model is removed; decor also loses its
        /// stored ware until its next refresh. Infinite slots are left as they are and can be
        /// bought again.
        /// </summary>
        private void UpdateSlotAfterTransaction()
        {
            var slot = _shopSlots.FirstOrDefault(x => x.SlotID == _slotInTransactionID);
            if (slot == null)
            {
                UnityEngine.Debug.LogError("Can't find slot with ID=" + _slotInTransactionID +
                    " in registered slots after transaction finished!");
                return;
            }

            var slotType = ShopSlotsDB.GetShopSlotType(_slotInTransactionID);
            switch (slotType)
            {
                case ShopSlotType.Tool:
                    ShopsSlotsModel.SetSlotSoldOut(_slotInTransactionID, true);
                    slot.DestroyWareModel();
                    slot.IsActive = false;
                    break;
                case ShopSlotType.Decor:
                    ShopsSlotsModel.SetDecorSlotWare(_slotInTransactionID, string.Empty);
                    ShopsSlotsModel.SetSlotSoldOut(_slotInTransactionID, true);
                    slot.DestroyWareModel();
                    slot.IsActive = false;
                    break;
            }
        }

        /// <summary>
        /// Credits the shop with price times quantity in the item's currency, e.g. price 50 and
        /// quantity 3 invests 150 in the active shop.
        /// </summary>
        private void MakeInvestment(string itemID, int quantity)
        {
            var item = ItemDB.GetById(itemID);
            if (string.IsNullOrEmpty(item.Id))
            {
                UnityEngine.Debug.LogError("Can't find item with ID=" + itemID + " in items database!");
                return;
            }

            var tradable = item.GetComponent<Tradable>();
            if (tradable == null)
            {
                UnityEngine.Debug.LogError("Item with ID=" + itemID + " is not tradable!");
                return;
            }

            var investedAmount = tradable.Price * quantity;
            ShopsModel.InvestCurrency(_activeShop.ShopID, investedAmount, tradable.CurrencyType);
        }

        /// <summary>
        /// Turns outlines off, hides the shop HUD and runs the exit sequence before raising
        /// OnShopExited; it needs a shop to have been entered, since it reads _activeShop.
        /// </summary>
        private void OnExitClick()
        {
            Shader.SetGlobalFloat("_OutlineEnabled", 0.0f);
            HUDMediator.SetShopExitButtonState(false);
            HUDMediator.SetCurrencyPanelState(false);
            _enterExitController.RunExitSequence(Camera, _activeShop.ShopCamera);
            OnShopExited(_activeShop.ShopID);
        }
        
        private void OnSellClick()
        {
            Shop2DMediator.ShowSellOnly();
        }

        /// <summary>
        /// The active shop's ID is stored as an int on GuiRoot.IntTemp before HardShopMediator.Show
        /// is called; it is the only value passed from here to the hard shop.
        /// </summary>
        private void OnHardShopClick()
        {
            GuiRoot.IntTemp = (int)_activeShop.ShopID;
            HardShopMediator.Show();
        }
    }
}

/*
 * Builds the game's dependency container once at startup and keeps it alive across scene loads.
 * Awake first registers the inspector-assigned data assets as ready instances. It then binds
 * components found at named scene paths. After that it registers services, models, mediators and
 * helpers, either as singletons or as plain types, often under an interface. The highlight
 * mediator is resolved partway through and registered again under three interfaces. Only after
 * every registration does InitializeApp initialise purchases and resolve the application
 * initializer and shared state.
 */
using DRARITEC.AppodealAds;
using DRARITEC.Patrol.Cinematic.TouchControllers;
using UnityDI.SceneObjectBinding;
using DRARITEC.Patrol.Customization;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Definition.NPC;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.VK;
using DRARITEC.VK.Android;
using DRARITEC.Patrol.Data.Definition.Magic;
using NGUI.AtlasGenerator;
using DRARITEC.Patrol.Commands;
using DRARITEC.Patrol.Collectables;
using DRARITEC.Patrol.Nature;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.Dialogues;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Magic;
using DRARITEC.Patrol.Purchases;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.Tutorial.ArrowPointer;
using DRARITEC.Patrol.UI.Loader;
using DRARITEC.Patrol.Localizations;
using DRARITEC.Patrol.TutorialHiglights;
using DRARITEC.Patrol.UI;
using DRARITEC.Patrol.Video;
using DRARITEC.Patrol.VK;
using DRARITEC.Patrol.Warning;
using UnityEngine;
using UnityDI;
using DRARITEC.Patrol.Interactivity.Attic.PoiSystem;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Audio;
using DRARITEC.Patrol.Data.Definition.Quest;
using DRARITEC.Patrol.System;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.Notifications;
using DRARITEC.Patrol.QuestScenarios;
using DRARITEC.Patrol.Statistics;
using DRARITEC.Patrol.Tutorial;
using DRARITEC.Patrol.Data.Definition.Upgrade;
using DRARITEC.Patrol.UI.Attic;
using DRARITEC.Patrol.UI.Map;
using DRARITEC.Patrol.UI.MiniGames;
using DRARITEC.Patrol.UI.UserRating;
using DRARITEC.Patrol.ClothesChanger;
using DRARITEC.Patrol.InputCasting;
using DRARITEC.Patrol.Server;
using Assets.Scripts.QuestScenarios.Reminders;
using Assets.Scripts.UI.InputPanel;
using Assets.Scripts.UI.MentorMouse;

namespace DRARITEC.Patrol
{
    /// <summary>
    /// Every serialized field below has to be assigned in the inspector, because Awake passes each
    /// one to the container unchecked.
    /// </summary>
    public class GameMain : MonoBehaviour
    {
        /// <summary>
        /// Data assets are registered by their declared type, so consumers ask for them by type and
        /// not by field name.
        /// </summary>
        [SerializeField]
        private ShopSlotsDB _shopSlotsDb;

        [SerializeField] 
        private ShopsDB _shopsDb;

        /// <summary>
        /// Registered under DailyQuestDB; the doubled word in the field name plays no part in
        /// lookup.
        /// </summary>
        [SerializeField]
        private DailyQuestDB _dailyDailyQuestDb;

        [SerializeField]
        private UpgradeDB _upgradeDb;

        [SerializeField]
        private ToolsDB _toolsDb;

        [SerializeField]
        private ShowcaseDB _showcaseDb;

        [SerializeField]
        private MagicDB _magicDb;

        [SerializeField]
        private NpcDB _npcDb;

        [SerializeField]
        private UnlocksDB _unlocksDb;

        [SerializeField]
        private ProjectSettingsDB _projectSettingsDb;

        [SerializeField]
        private SeasonQuestsDB _seasonQuestsDB;

        [SerializeField]
        private TextDB _textDB;

        [SerializeField]
        private ItemPrefabsDB _itemPrefabsDb;

        [SerializeField]
        private AtlasList _atlasList;

        [SerializeField]
        private UIAssociation _uiAssociation;

        [SerializeField]
        private GuiPanelsDB _guiPanelsDB;

        [SerializeField]
        private ItemsDBTextLink _itemsDBTextLink;

        [SerializeField]
        private CollectableGroupsDB _collectableGroupsDB;

        [SerializeField]
        private InteractiveObjectsDB _interactiveObjectsDB;

        [SerializeField]
        private UpInventorySettings _upInventorySettings;

        /// <summary>
        /// Unlike the other assets, this one is registered late in Awake, next to the purchase
        /// registrations.
        /// </summary>
        [SerializeField]
        private InAppSettings _iapSettings;

        /// <summary>
        /// The ads wrapper is assigned in the inspector and shared through the container by its
        /// concrete type.
        /// </summary>
        [SerializeField]
        private AppodealWrapper _appodealWrapper; 

        [SerializeField]
        private NotificationsDB _notificationsDB;

        [SerializeField]
        private AtticSlotCountDB _atticSlotCountDb;

        [SerializeField]
        private QuestScenarioDB _questScenarioDb;

        [SerializeField]
        private CameraLevelSettings _cameraLevelSettings;

        [SerializeField] 
        private IlluminationDB _illuminationDb;

        [SerializeField]
        private ClothesDB _clothesDB;

        /// <summary>
        /// Created in Awake and never replaced, so it lives as long as this object, which
        /// DontDestroyOnLoad keeps across scenes.
        /// </summary>
        private SceneObjectBuilder _container;

        public void Awake()
        {
            // Keeps this object, and with it the container, alive when a new scene loads instead
            // of destroying it with the current scene.
            DontDestroyOnLoad(gameObject);

            // All registrations below go into this one builder.
            _container = new SceneObjectBuilder();

            // The builder registers itself under its base Container type, so any object resolved
            // from it can request the container as a dependency.
            _container.RegisterInstance<Container>(_container);
            // These are ready-made instances from the inspector: the container hands out these
            // exact objects rather than constructing new ones.
            _container.RegisterInstance<CameraLevelSettings>(_cameraLevelSettings);
            _container.RegisterInstance<ShopSlotsDB>(_shopSlotsDb);
            _container.RegisterInstance<ShopsDB>(_shopsDb);
            _container.RegisterInstance<DailyQuestDB>(_dailyDailyQuestDb);
            _container.RegisterInstance<UpgradeDB>(_upgradeDb);
            _container.RegisterInstance<ToolsDB>(_toolsDb);
            _container.RegisterInstance<ShowcaseDB>(_showcaseDb);
            _container.RegisterInstance<MagicDB>(_magicDb);
            _container.RegisterInstance<NpcDB>(_npcDb);
            _container.RegisterInstance<UnlocksDB>(_unlocksDb);
            _container.RegisterInstance<ProjectSettingsDB>(_projectSettingsDb);
            _container.RegisterInstance<SeasonQuestsDB>(_seasonQuestsDB);
            _container.RegisterInstance<TextDB>(_textDB);
            _container.RegisterInstance<AtlasList>(_atlasList);
            _container.RegisterInstance<UIAssociation>(_uiAssociation);
            _container.RegisterInstance<GuiPanelsDB>(_guiPanelsDB);
            _container.RegisterInstance<ItemsDBTextLink>(_itemsDBTextLink);
            _container.RegisterInstance<CollectableGroupsDB>(_collectableGroupsDB);
            _container.RegisterInstance<InteractiveObjectsDB>(_interactiveObjectsDB);
            _container.RegisterInstance<AppodealWrapper>(_appodealWrapper);
            _container.RegisterInstance<UpInventorySettings>(_upInventorySettings);
            _container.RegisterInstance<NotificationsDB>(_notificationsDB);
            _container.RegisterInstance<ItemPrefabsDB>(_itemPrefabsDb);
            _container.RegisterInstance<AtticSlotCountDB>(_atticSlotCountDb);
            _container.RegisterInstance<QuestScenarioDB>(_questScenarioDb);
            _container.RegisterInstance<IlluminationDB>(_illuminationDb);
            _container.RegisterInstance<ClothesDB>(_clothesDB);

            // Scene bindings are given hierarchy paths and object names, so renaming or moving
            // Main Camera, Video Camera, the UI Root camera or the Singletones objects affects
            // these registrations.
            _container.RegisterSceneObject<Camera>("Main Camera");
            _container.RegisterSingleton<CameraManager>();
            _container.RegisterSceneObject<VideoCamera>("Video Camera");
            // A second Camera registration, which carries the extra name UICamera next to its path
            // and so is kept apart from the main camera registered above.
            _container.RegisterSceneObject<Camera>("UI Root/Camera", "UICamera");
            _container.RegisterSceneObject<PrefabsProvider>("Singletones/PrefabsProvider");
            _container.RegisterSceneObject<ExitButton>("Singletones/ExitButton");
            _container.RegisterSceneObject<LightmapSwitcher>("LightmapMagic");
            _container.RegisterSceneObject<PointOfInterestController>("PointOfInterestController");
            _container.RegisterSceneObject<CameraBounds>("CameraBounds");
            // The scroll and zoom controllers come from the same Main Camera object as the main
            // Camera component.
            _container.RegisterSceneObject<CameraScrollController>("Main Camera");
            _container.RegisterSceneObject<CameraZoomController>("Main Camera");
            // These are interface-to-class pairs: consumers depend on the interface, and this line
            // alone decides which implementation they receive.
            _container.RegisterSingleton<ICurrentTimeProvider, CurrentTimeProvider>();
            _container.RegisterSingleton<ILocalTimeProvider, LocalTimeProvider>();
            _container.RegisterSingleton<IQuestScenarioFiles, QuestScenarioFiles>();
            _container.RegisterSingleton<IQuestScenarioSaveModel, QuestScenarioSaveModel>();
            _container.RegisterSingleton<NatureController>();
            _container.RegisterSingleton<IRuntimeTimer, RuntimeTimer>();
            // Written relative to the DRARITEC.Patrol namespace instead of through a using
            // directive.
            _container.RegisterSingleton<Trade.TradeHelper>();
            _container.RegisterSingleton<ISaveController, SaveController>();
            _container.RegisterSingleton<ClothesSwitcherModel>();
            _container.RegisterSingleton<AtticModel>();
            _container.RegisterSingleton<ToolsModel>();
            _container.RegisterSingleton<CollectionsModel>();
            _container.RegisterSingleton<ShopsManager>();
            _container.RegisterSingleton<ShopsModel>();
            _container.RegisterSingleton<ShopsSlotsModel>();
            _container.RegisterSingleton<TradeModel>();
            _container.RegisterSingleton<DiscountModel>();
            _container.RegisterSingleton<CurrencyModel>();
            _container.RegisterSingleton<ItemsDatabase>();
            _container.RegisterSingleton<QuestsModel>();
            _container.RegisterSingleton<PlayerModel>();
            _container.RegisterSingleton<IPlayerItemsModel, PlayerItemsModel>();
            _container.RegisterSingleton<InventoryIncresable>();
            _container.RegisterSingleton<ShowcaseModel>();
            _container.RegisterSingleton<DialogueMediator>();
            _container.RegisterSingleton<UIHelper>();
            _container.RegisterSingleton<UnlocksModel>();
            _container.RegisterSingleton<LocationUpgradesModel>();
            _container.RegisterSingleton<IInteractiveObjectsManager, InteractiveObjectsManager>();
            _container.RegisterSingleton<QuestScenarioRunner>();
            _container.RegisterSingleton<DailyQuestModel>();
            _container.RegisterSingleton<MessagesModel>();
            _container.RegisterSingleton<MagicModel>();
            _container.RegisterSingleton<BankModel>();
            _container.RegisterSingleton<OfferModel>();
            _container.RegisterSingleton<PermomentCollectModel>();
            _container.RegisterSingleton<ActiveSpellManager>();
            // HelpArrowController is registered again further down under IHelpArrowController, so
            // it can be requested by either type.
            _container.RegisterSingleton<HelpArrowController>();            
            _container.RegisterSingleton<SeasonQuestsManager>();            
            _container.RegisterSingleton<CommandsFactory>();            
            _container.RegisterSingleton<ItemDB>();            
            _container.RegisterSingleton<GuiControlsManager>();            
            _container.RegisterSingleton<UnlockQuestsMediator>();            
            _container.RegisterSingleton<LoaderMediator>();            
            _container.RegisterSingleton<ILocalizationManager, LocalizationManager>();
            _container.RegisterSingleton<IVKMediation, VKMediation>();            
            _container.RegisterSingleton<IVKMediatorData, VKMediationData>();            
            // The VK SDK interface is bound to the Android implementation unconditionally,
            // whatever platform is running.
            _container.RegisterSingleton<IVKSdk, VKAndroid>();            
            _container.RegisterSingleton<AvatarCache>();            
            _container.RegisterSingleton<AvatarDownloader>();            
            _container.RegisterSingleton<NotificationsService>();            
            _container.RegisterSingleton<NotificationsManager>();            
            _container.RegisterSingleton<MusicController>();            
            _container.RegisterSingleton<ISceneManager, SceneManager>();            
            _container.RegisterSingleton<IHelpArrowController, HelpArrowController>();            
            _container.RegisterSingleton<AllertHelper>();            
            _container.RegisterSingleton<WarningMediator>();            
            _container.RegisterSingleton<UserRatingMediator>();            
            _container.RegisterSingleton<PlayerSpawnModel>();            

            // Reminder classes are registered as plain types rather than singletons, like
            // QuestTimer and the HS classes below. ReminderFactory is registered the same way.
            _container.RegisterType<RunReminder>();            
            _container.RegisterType<ClickNpcReminder>();            
            _container.RegisterType<CollectReminder>();            
            _container.RegisterType<BuyItemReminder>();            
            _container.RegisterType<EnterLocationReminder>();            
            _container.RegisterType<OpenGUIWindowReminder>();            
            _container.RegisterType<ReminderFactory>();            

            // StatisticsService is a singleton and CurrencySoftStatsGatherer is a plain type
            // registration. TutorialProgressStatsGatherer and TimeCheatGatherer are singletons.
            _container.RegisterSingleton<StatisticsService>();
            _container.RegisterType<CurrencySoftStatsGatherer>();
            _container.RegisterSingleton<TutorialProgressStatsGatherer>();
            _container.RegisterSingleton<TimeCheatGatherer>();
            _container.RegisterType<QuestTimer>();
            _container.RegisterSingleton<CharacterControl>();
            // IHighlightFactory is bound to HighlightFactory here; the HS types that follow are
            // plain type registrations.
            _container.RegisterSingleton<IHighlightFactory, HighlightFactory>();
            _container.RegisterType<HSFirstDialog>();
            _container.RegisterType<HSFirstRun>();
            _container.RegisterType<HSEnterQuestLogInPhone>();
            _container.RegisterType<HSInventoryEnter>();
            _container.RegisterType<HSAtticGirlsChoose>();
            _container.RegisterType<HSFirstPhoto>();
            _container.RegisterType<HSFirstSMS>();
            _container.RegisterType<HSFirstDaily>();
            _container.RegisterType<HSFamiliarPediaEnter>();
            _container.RegisterType<HSBuyChargeInShop>();
            _container.RegisterType<HSParkUnlock>();
            _container.RegisterType<HSMagic>();
            _container.RegisterType<HSCityTP>();
            _container.RegisterType<HSAtticCustomizeStrategy>();
            _container.RegisterType<HSGreenMagicTutor>();
            _container.RegisterSingleton<CollectablesManager>();
            // IInAppPurchases, InAppSettings and PurchaseProcessor are registered together, and
            // PurchaseProcessor.Init is the first call InitializeApp makes.
            _container.RegisterSingleton<IInAppPurchases, InAppPurchases>();
            _container.RegisterInstance<InAppSettings>(_iapSettings);
            _container.RegisterSingleton<PurchaseProcessor>();
            _container.RegisterSingleton<HUDMediator>();
            _container.RegisterSingleton<EncyclopediaMediator>();
            _container.RegisterSingleton<PhotoMediator>();
            _container.RegisterSingleton<CutPlantMediator>();
            _container.RegisterSingleton<BankMediator>();
            _container.RegisterSingleton<RewardMediator>();
            _container.RegisterSingleton<OfferMediator>();
            _container.RegisterSingleton<MapMediator>();
            _container.RegisterSingleton<MobileMediator>();
            _container.RegisterSingleton<DebugMediator>();
            _container.RegisterSingleton<Shop2DMediator>();
            _container.RegisterSingleton<InventoryMediator>();
            _container.RegisterSingleton<FaderMediator>();
            _container.RegisterSingleton<ShopTransactionMediator>();
            _container.RegisterSingleton<AuthorizeVkMediator>();
            _container.RegisterSingleton<CharacterChangeMediator>();
            _container.RegisterSingleton<HardShopMediator>();
            _container.RegisterSingleton<AtticCustomizationMediator>();
            _container.RegisterSingleton<MentorMediator>();
            _container.RegisterSingleton<SubscriptionPurchaseMediator>();
            // The GUI root and the attic controller and mediator are bound through interfaces,
            // while IlluminationController is registered by its own type.
            _container.RegisterSingleton<IGuiRoot, GuiRoot>();
            _container.RegisterSingleton<IAttic3DController, Attic3DController>();
            _container.RegisterSingleton<IlluminationController>();
            _container.RegisterSingleton<IAtticMediator, AtticMediator>();

            _container.RegisterSingleton<CollectableInfoMediator>();

            // Input and shared-state registrations; SharedState is resolved explicitly at the end
            // of InitializeApp.
            _container.RegisterSingleton<GameInputMediator>();
            _container.RegisterSingleton<Input3dCaster>();
            _container.RegisterSingleton<SharedState>();

            // HighlightMediator is registered as a singleton and resolved at once. That one object
            // is then registered as an instance under IHighlightMediator, IHighlights and
            // IStrategyContext, so all three types return the same mediator.
            _container.RegisterSingleton<HighlightMediator>();
            // This resolve runs before QuestScenarioManager, WindSetupCS and
            // ApplicationInitializer are registered, so whatever HighlightMediator needs in order
            // to be built must be registered above this point.
            var highlightMediator = _container.Resolve<HighlightMediator>();
            _container.RegisterInstance<IHighlightMediator>(highlightMediator);
            _container.RegisterInstance<IHighlights>(highlightMediator);
            _container.RegisterInstance<IStrategyContext>(highlightMediator);

            _container.RegisterSingleton<QuestScenarioManager>();
            _container.RegisterSingleton<WindSetupCS>();

            // Registered last, and resolved in InitializeApp once everything above is in place.
            _container.RegisterSingleton<ApplicationInitializer>();

            // Runs only after all registrations; calling it earlier would resolve objects whose
            // dependencies are not registered yet.
            InitializeApp();
        }

        /// <summary>
        /// PurchaseProcessor is resolved and initialised first. Then ApplicationInitializer and
        /// SharedState are resolved with their results discarded, so the container builds these
        /// singletons during startup.
        /// </summary>
        private void InitializeApp()
        {
            _container.Resolve<PurchaseProcessor>().Init();
            _container.Resolve<ApplicationInitializer>();
            _container.Resolve<SharedState>();
        }

    }
}

/*
 * Gathers the whole persisted player state into one DataContract object: currency, inventory,
 * shops, quests, scenarios, messages, interactive-object flags, ad and offer timing, decor slots
 * and clothing. Every member is marked IsRequired, so serialized data that lacks any one of them
 * fails to deserialize. The constructor supplies the starting values and empty containers, so a
 * new game serializes with no null collections.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DRARITEC.Patrol.Collectables;
using DRARITEC.Patrol.Customization;
using DRARITEC.Patrol.Data.Definition.Quest;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.QuestScenarios;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.UI;

namespace DRARITEC.Patrol.Data.State
{
    [DataContract]
    public class GameState
    {
        /// <summary>
        /// Schema number stored with each save; a newly constructed state carries 4, and a loaded
        /// one holds whatever its save contained.
        /// </summary>
        [DataMember( IsRequired = true )]
        public int JSonVersion = 4;

        [DataMember( IsRequired = true )]
        public CurrencyState CurrencyState;

        [DataMember( IsRequired = true )]
        public PediaCollection Pedia;

        /// <summary>
        /// Inventory is stored as a key list and a value list; this class does not tie them
        /// together, so any pairing by index is kept by the code that edits them.
        /// </summary>
        [DataMember( IsRequired = true )]
        public List<string> InventoryKeys;

        [DataMember( IsRequired = true )]
        public List<int> InventoryValues;

        /// <summary>
        /// A new game starts with 16 slots and an UpInventorySlotLvl of 0.
        /// </summary>
        [DataMember( IsRequired = true )]
        public int InventoryCapacity;

        [DataMember( IsRequired = true )]
        public int UpInventorySlotLvl;

        /// <summary>
        /// The constructor does not set the charges or the camera and sickle levels, so they start
        /// at 0.
        /// </summary>
        [DataMember( IsRequired = true )]
        public int InventoryCameraCharges;

        [DataMember( IsRequired = true )]
        public int InventorySickleCharges;

        [DataMember( IsRequired = true )]
        public int CameraLevel;

        [DataMember( IsRequired = true )]
        public int SickleLevel;

        [DataMember( IsRequired = true )]
        public List<DiscountState> DiscountStates;

        [DataMember( IsRequired = true )]
        public List<ShowcaseState> ShowcaseStates;
        
        [DataMember( IsRequired = true )]
        public List<ShopState> ShopStates;

        [DataMember( IsRequired = true )]
        public List<ToolShopSlotState> ToolShopSlotStates;

        [DataMember( IsRequired = true )]
        public List<DecorShopSlotState> DecorShopSlotStates;

        [DataMember( IsRequired = true )]
        public Dictionary<string, ScenarioSave> ScenarioSaves;

        [DataMember( IsRequired = true )]
        public Dictionary<string, Quest> Quests;

        /// <summary>
        /// A new game starts as Alyonka.
        /// </summary>
        [DataMember( IsRequired = true )]
        public CharacterType Character;

        [DataMember( IsRequired = true )]
        public bool IsTutorialEnabled;

        [DataMember( IsRequired = true )]
        public List<DailyQuest> DailyQuests;

        [DataMember( IsRequired = true )]
        public DailyQuestRewardBox RewardBox;

        [DataMember( IsRequired = true )]
        public bool FirstScenarioGiven;

        [DataMember( IsRequired = true )]
        public Dictionary<string, Message> Messages;

        /// <summary>
        /// These three maps share InteractiveObjectID keys but are filled separately, so an ID may
        /// have a stored flag in one map and none in another.
        /// </summary>
        [DataMember( IsRequired = true )]
        public Dictionary<InteractiveObjectID, bool> InteractiveObjectsIsVisible;

        [DataMember( IsRequired = true )]
        public Dictionary<InteractiveObjectID, bool> InteractiveObjectsIsActive;

        [DataMember( IsRequired = true )]
        public Dictionary<InteractiveObjectID, bool> InteractiveObjectsIsMarked;

        [DataMember( IsRequired = true )]
        public List<UnlocksState> Unlocks;

        [DataMember( IsRequired = true )]
        public List<LocationUpgradesState> LocationUpgrades;

        /// <summary>
        /// Sound and music are on for a new game through field initializers, not through the
        /// constructor body.
        /// </summary>
        [DataMember( IsRequired = true )]
        public bool IsSoundEnabled = true;

        [DataMember( IsRequired = true )]
        public bool IsMusicEnabled = true;

        [DataMember( IsRequired = true )]
        public bool MessagesHasNewData;

        [DataMember( IsRequired = true )]
        public bool DailyQuestHasNewData;

        [DataMember( IsRequired = true )]
        public bool QuestStateHasNewData;

        /// <summary>
        /// A new state gets a length-4 array of false values; a loaded save keeps whatever length
        /// it stored, so indexing code cannot rely on 4.
        /// </summary>
        [DataMember( IsRequired = true )]
        public bool[] DailyQuestGeneratorActivate;

        /// <summary>
        /// The constructor leaves this unset, so a new game holds DateTime.MinValue here, as it
        /// does in every other DateTime member.
        /// </summary>
        [DataMember( IsRequired = true )]
        public DateTime LastDailyQuestUpdate;

        [DataMember( IsRequired = true )]
        public List<SpellActive> SpellsList;

        [DataMember( IsRequired = true )]
        public bool ActivateSeasonQuestGenerator;

        [DataMember( IsRequired = true )]
        public SeasonQuestState SeasonQuestState;

        /// <summary>
        /// A new game starts at TELEPORT_BUSSTOP.
        /// </summary>
        [DataMember( IsRequired = true )]
        public Teleport LastVisitedTeleportName;
        
        [DataMember( IsRequired = true )]
        public bool PhotoTutorialPassed;

        [DataMember( IsRequired = true )]
        public List<string> SentEvents;

        [DataMember( IsRequired = true )]
        public Dictionary<string, DateTime> BankBuyDate;

        [DataMember( IsRequired = true )]
        public Dictionary<GuiControlID, bool> GuiControlsState;

        /// <summary>
        /// Stored as a point in time; it is MinValue in a new game, and the token and user-id
        /// strings below start as null.
        /// </summary>
        [DataMember( IsRequired = true )]
        public DateTime TokenExpiresIn;

        [DataMember( IsRequired = true )]
        public string LastTokenReceived;

        [DataMember( IsRequired = true )]
        public string LastVKUserIdUsed;

        [DataMember( IsRequired = true )]
        public DateTime LastUpdateAds;

        [DataMember( IsRequired = true )]
        public DateTime LastShowedAdsTime;

        /// <summary>
        /// Not set by the constructor, so it starts at 0.
        /// </summary>
        [DataMember( IsRequired = true )]
        public int ShowedAdsCountInUpdate;

        [DataMember( IsRequired = true )]
        public List<OfferState> OffersQueue;

        /// <summary>
        /// LastDiscountId starts as null and DiscountCancelCount starts at 0.
        /// </summary>
        [DataMember( IsRequired = true )]
        public string LastDiscountId;

        [DataMember( IsRequired = true )]
        public int DiscountCancelCount;

        [DataMember( IsRequired = true )]
        public Dictionary<string, CustStorageItem> StorageItems;

        /// <summary>
        /// The outer map is keyed by DecorType and the inner map by an int slot holding a string;
        /// the constructor creates only the outer dictionaries, so a DecorType needs an inner map
        /// added before its slots can be written.
        /// </summary>
        [DataMember( IsRequired = true )]
        public Dictionary<DecorType, Dictionary<int, string>> SlotItems;

        [DataMember( IsRequired = true )]
        public Dictionary<DecorType, Dictionary<int, string>> SlotCollectiblesSet;

        [DataMember( IsRequired = true )]
        public Dictionary<string, QuestScenario> QuestScenarios;

        [DataMember( IsRequired = true )]
        public bool RegularWeatherChangeEnabled;

        [DataMember( IsRequired = true )]
        public double TutorialStageTimeCounter;

        [DataMember( IsRequired = true )]
        public bool AdsButonEnabled;

        [DataMember( IsRequired = true )]
        public bool NewYearQuestEnabled;

        [DataMember( IsRequired = true )]
        public bool VKRewardReceived;

        /// <summary>
        /// One string entry per character type, empty for a new game.
        /// </summary>
        [DataMember( IsRequired = true )]
        public Dictionary<CharacterType, string> ClothesDatas;

        [DataMember( IsRequired = true )]
        public List<string> PurchasedClothes;

        /// <summary>
        /// Creates each list, dictionary, array and nested state object, so a fresh save has no
        /// null containers. The constructor also sets the tutorial, starting character, inventory
        /// capacity and teleport. Members it leaves alone keep their defaults: numbers 0, strings
        /// null, DateTimes MinValue, and flags false, except those with initializers.
        /// </summary>
        public GameState()
        {
            CurrencyState = new CurrencyState();
            Pedia = new PediaCollection();
            InventoryKeys = new List<string>();
            InventoryValues = new List<int>();
            InventoryCapacity = 16;
            UpInventorySlotLvl = 0;
            DiscountStates = new List<DiscountState>();
            ShowcaseStates = new List<ShowcaseState>();
            ShopStates = new List<ShopState>();
            ToolShopSlotStates = new List<ToolShopSlotState>();
            DecorShopSlotStates = new List<DecorShopSlotState>();
            ScenarioSaves = new Dictionary<string, ScenarioSave>();
            Quests = new Dictionary<string, Quest>();
            Character = CharacterType.Alyonka;
            IsTutorialEnabled = true;
            DailyQuests = new List<DailyQuest>();
            RewardBox = new DailyQuestRewardBox();
            Messages = new Dictionary<string, Message>();
            InteractiveObjectsIsVisible = new Dictionary<InteractiveObjectID, bool>();
            InteractiveObjectsIsActive = new Dictionary<InteractiveObjectID, bool>();
            InteractiveObjectsIsMarked = new Dictionary<InteractiveObjectID, bool>();
            Unlocks = new List<UnlocksState>();
            LocationUpgrades = new List<LocationUpgradesState>();
            DailyQuestGeneratorActivate = new bool[4];
            LastVisitedTeleportName = Teleport.TELEPORT_BUSSTOP;
            SpellsList = new List<SpellActive>();
            SeasonQuestState = new SeasonQuestState();
            ActivateSeasonQuestGenerator = false;
            SentEvents = new List<string>();
            GuiControlsState = new Dictionary<GuiControlID, bool>();
            OffersQueue = new List<OfferState>();
            BankBuyDate = new Dictionary<string, DateTime>();
            StorageItems = new Dictionary<string, CustStorageItem>();
            SlotItems = new Dictionary<DecorType, Dictionary<int, string>>();
            SlotCollectiblesSet = new Dictionary<DecorType, Dictionary<int, string>>();
            QuestScenarios = new Dictionary<string, QuestScenario>();
            ClothesDatas = new Dictionary<CharacterType, string>();
            PurchasedClothes = new List<string>();
        }
    }
}

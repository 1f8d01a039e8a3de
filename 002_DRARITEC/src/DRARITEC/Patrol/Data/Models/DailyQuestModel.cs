/*
 * Keeps the saved daily quest list and its reward box current. A timer-driven reset replaces or
 * adds one quest per enabled activity (PhotoFamiliar, CutThePlant, BuyItem, WatchAds), shifts the
 * completion history and schedules itself for the next reset time. Inventory additions, shop
 * purchases and closed ad banners feed progress into the quests. PassDailyQuest, GetReward and
 * GetHardReward pay out items and currency through the inventory, CurrencyModel and
 * RewardMediator. Quest and box data are the objects held in SaveController.GameState, so changes
 * here go straight into saved state. OnInjected binds that state, subscribes the handlers, starts
 * the generator if any activity is enabled and starts a 0.3 s polling loop for ad views.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.UI;
using DRARITEC.Patrol.Trade;
using UnityDI;
using System.Linq;
using UnityEngine;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Definition.Quest;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Purchases;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.Tutorial;
using DRARITEC.AppodealAds;
using CurrencyType = DRARITEC.Patrol.Trade.CurrencyType;

namespace DRARITEC.Patrol.Data.Models
{
    public class DailyQuestModel : IDependent
    {
        /// <summary>
        /// Shared by OnFinishedAds and IncrementWatchedAdsCounter, so the ad flag is set, read and
        /// cleared under one lock.
        /// </summary>
        private object _locker = new object();
        /// <summary>
        /// After OnInjected this is the same list instance as SaveController.GameState.DailyQuests,
        /// so adding or removing here changes saved state directly; GetDailyQuests hands out this
        /// instance too.
        /// </summary>
        private List<DailyQuest> _dailyQuests;
        private DailyQuestRewardBox _dailyQuestRewardBox;
        private List<UnlocksState> _unlocksStates;

        /// <summary>
        /// Each event starts with an empty handler, so the private delegates can be invoked without
        /// a null check even when nobody has subscribed.
        /// </summary>
        private event Action OnDataChangeDelegate = () => { };
        private event Action OnDataReadDelegate = () => { };
        private event Action OnChangeActivatingStateDelegate = () => { };
        private event Action<int> OnDailyQuestCurrencySoftGainDelegate = (x) => { };

        /// <summary>
        /// Set when a banner closes and consumed by the next poll; because it is a bool, several
        /// closes between two polls count as one.
        /// </summary>
        private bool _invokeIncrementor = false;

        public DailyQuestModel()
        {

        }

        #region Events
        public event Action OnDataChange
        {
            add { this.OnDataChangeDelegate += value; }
            remove { this.OnDataChangeDelegate -= value; }
        }

        public event Action OnDataRead
        {
            add { this.OnDataReadDelegate += value; }
            remove { this.OnDataReadDelegate -= value; }
        }

        public event Action OnChangingActivatingState
        {
            add { this.OnChangeActivatingStateDelegate += value; }
            remove { this.OnChangeActivatingStateDelegate -= value; }
        }

        public event Action<int> DailyQuestCurrencySoftGain
        {
            add { this.OnDailyQuestCurrencySoftGainDelegate += value; }
            remove { this.OnDailyQuestCurrencySoftGainDelegate -= value; }
        }
        #endregion

        public DateTime UpdateTime
        {
            get
            {
                // Builds today's date at DailyQuestDB.Hour:Minute with seconds zero, and moves it
                // one day ahead when that moment is not after now, so the result is always the
                // next reset in the future. Example: at 14:30 with Hour 3 and Minute 0, today
                // 03:00 has passed, so tomorrow 03:00 is returned; at 02:00 today 03:00 is
                // returned.
                var dailyQuestUpdateTime = CurrentTimeProvider.CurrentTimeUtc;
                dailyQuestUpdateTime = new DateTime(dailyQuestUpdateTime.Year, dailyQuestUpdateTime.Month, dailyQuestUpdateTime.Day, DailyQuestDB.Hour, DailyQuestDB.Minute, 0);            
                if (dailyQuestUpdateTime.CompareTo(CurrentTimeProvider.CurrentTimeUtc) <= 0)
                {
                    dailyQuestUpdateTime = dailyQuestUpdateTime.AddDays(1);
                }
                return dailyQuestUpdateTime;
            }
        }

        [UnityDI.Dependency]
        public IRuntimeTimer Timer { private get; set; }
        [UnityDI.Dependency]
        public DailyQuestDB DailyQuestDB { private get; set; }
        [UnityDI.Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { private get; set; }
        [UnityDI.Dependency]
        public ISaveController SaveController { private get; set; }
        [UnityDI.Dependency]
        public ItemsDatabase ItemsDatabase { private get; set; }
        [UnityDI.Dependency]
        public CurrencyModel CurrencyModel { private get; set; }
        [UnityDI.Dependency]
        public IPlayerItemsModel PlayerItemsModel { private get; set; }
        [UnityDI.Dependency]
        public PlayerModel PlayerModel { private get; set; }
        [UnityDI.Dependency]
        public ItemDB ItemDB { private get; set; }
        [UnityDI.Dependency]
        public CollectableGroupsDB CollectableGroupsDB { private get; set; }
        [UnityDI.Dependency]
        public PurchaseProcessor PurchaseProcessor { private get; set; }
        [UnityDI.Dependency]
        public IInAppPurchases InAppPurchases { private get; set; }
        [UnityDI.Dependency]
        public RewardMediator RewardMediator { private get; set; }
        [UnityDI.Dependency]
        public TradeModel TradeModel { private get; set; }
        [UnityDI.Dependency]
        public AppodealWrapper AppodealWrapper { get; set; }
        [UnityDI.Dependency]
        public TextDB TextDB { private get; set; }

        public bool HasNewData
        {
            get 
            {
                // Either unclaimed box counts as new data, so this returns true while a reward
                // waits, even after the saved flag was cleared.
                if (CanGetHardReward || CanGetReward)
                    return true;

                return SaveController.GameState.DailyQuestHasNewData;
            }
            set 
            { 
                SaveController.GameState.DailyQuestHasNewData = value;
                // Only clearing the flag raises OnDataRead; setting it to true raises nothing
                // here, so AddDailyQuest and OnAddItem raise OnDataChange themselves.
                if (value == false)
                {
                    OnDataReadDelegate();
                }
            }
        }

        /// <summary>
        /// Holds one flag per activity, with index 0 for PhotoFamiliar, 1 for CutThePlant, 2 for
        /// BuyItem and 3 for WatchAds, matching UpdateQuests; both the stored array and any
        /// assigned array need at least four entries.
        /// </summary>
        public bool[] GeneratorIsActive
        {
            get 
            { 
                return SaveController.GameState.DailyQuestGeneratorActivate;
            }
            set 
            {
                // wasActivate and newActivate are true when every flag is off, before and after
                // the change. The first branch below fires when the flags go from all off to some
                // on, the second when they go from some on to all off.
                var wasActivate = SaveController.GameState.DailyQuestGeneratorActivate.All(x => !x);
                var newActivate = value.All(x => !x);
                // past keeps the old array reference, so changes are found only when value is a
                // different array; an array changed in place and assigned back compares equal to
                // itself.
                var past = SaveController.GameState.DailyQuestGeneratorActivate;

                SaveController.GameState.DailyQuestGeneratorActivate = value;

                if (wasActivate && !newActivate)
                {
                    // This runs before AddDailyQuestIfNeed. If a reset runs at once, UpdateQuests
                    // has already added quests for the enabled activities, and the follow-up call
                    // finds them present.
                    ActivateGenerator();
                }

                if (!wasActivate && newActivate)
                {
                    Timer.Cancel(UpdateQuests);
                }
                // Example: past [true,false,false,false] and value [true,false,true,false] change
                // only index 2, so at most a BuyItem quest is added; the timer is left alone
                // because a flag was already on.
                AddDailyQuestIfNeed(past[0] != value[0], past[1] != value[1], past[2] != value[2], past[3] != value[3]);
                 
                OnChangeActivatingStateDelegate();
            }
        }

        public bool IsDailyQuestsActive()
        {
            return GeneratorIsActive.Contains(true);
        }

        public bool CanGetReward
        {
            get 
            {
                // NeedCompletedQuestsToOpen is zero after GetReward, so the box stays closed until
                // the next UpdateQuests sets a new target; an empty quest list at reset also keeps
                // it closed.
                return _dailyQuestRewardBox.CompletedQuests == _dailyQuestRewardBox.NeedCompletedQuestsToOpen && _dailyQuestRewardBox.NeedCompletedQuestsToOpen!=0; 
            }
        }

        public bool CanGetHardReward
        {
            get
            {
                // The hard box opens once per reset, because GetHardReward sets Opened and only
                // UpdateQuests sets it back to Closed.
                return _dailyQuestRewardBox.HardState == DailyQuestRewardHardBoxState.Closed && InAppPurchases.IsSubscriptionActive;
            }
        }

        public DailyQuestRewardBox RewardBoxData
        {
            get
            {
                // The scalar fields are copied into a new box, but CompletedHistory is the same
                // array as the saved one, so writing into it changes saved state.
                var data = new DailyQuestRewardBox();
                data.CompletedQuests = _dailyQuestRewardBox.CompletedQuests;
                data.NeedCompletedQuestsToOpen = _dailyQuestRewardBox.NeedCompletedQuestsToOpen;
                data.CompletedHistory = _dailyQuestRewardBox.CompletedHistory;
                data.SoftState = _dailyQuestRewardBox.SoftState;
                data.HardState = _dailyQuestRewardBox.HardState;
                return data;
            }
        }

        public void DEBUG_UpdateDailyQuests()
        {
            UpdateQuests();
        }

        public void OnInjected()
        {
            // These fields must be bound before ActivateGenerator, because UpdateQuests reads and
            // writes them.
            _unlocksStates = SaveController.GameState.Unlocks;
            _dailyQuests = SaveController.GameState.DailyQuests;
            _dailyQuestRewardBox = SaveController.GameState.RewardBox;
            PlayerItemsModel.Inventory.OnAddElement += OnAddItem;
            TradeModel.ItemBought += OnBuyItem;
            PurchaseProcessor.SubscriptionPurchased += OnSubscriptionPurchased;
            AppodealWrapper.BannerClosed += OnFinishedAds;

            if (GeneratorIsActive.Any(x => x == true))
            {
                ActivateGenerator();
            }
            // Starts the ad polling loop, which reschedules itself every 0.3 s.
            IncrementWatchedAdsCounter();
        }

        public void OnDispose()
        {
            PurchaseProcessor.SubscriptionPurchased -= OnSubscriptionPurchased;
            PlayerItemsModel.Inventory.OnAddElement -= OnAddItem;
            TradeModel.ItemBought -= OnBuyItem;
            AppodealWrapper.BannerClosed -= OnFinishedAds;
        }

        public List<DailyQuest> GetDailyQuests()
        {
            return _dailyQuests;
        }

        private void OnSubscriptionPurchased(string storeId)
        {
            OnDataChangeDelegate();
        }

        private void UpdateQuests()
        {
            // Each enabled activity gets a fresh quest through UpdateQuest. A disabled activity
            // keeps whatever quest it has, and that quest still counts in the target set below.
            if (GeneratorIsActive[0])
            {
                UpdateQuest(DailyActivity.PhotoFamiliar);
            }

            if (GeneratorIsActive[1])
            {
                UpdateQuest(DailyActivity.CutThePlant);
            }

            if (GeneratorIsActive[2])
            {
                UpdateQuest(DailyActivity.BuyItem);
            }

            if (GeneratorIsActive[3])
            {
                UpdateQuest(DailyActivity.WatchAds);
            }


            // The box needs every current quest completed. Quests already passable at reset count
            // once they are passed, and a quest that is still InProgress is kept rather than
            // replaced.
            _dailyQuestRewardBox.NeedCompletedQuestsToOpen = _dailyQuests.Count;
            _dailyQuestRewardBox.CompletedQuests = 0;

            _dailyQuestRewardBox.SoftState = DailyQuestRewardSoftBoxState.InProgress;
            // Both payout states are reset, so each box can be claimed once more in the new
            // period.
            _dailyQuestRewardBox.HardState = DailyQuestRewardHardBoxState.Closed;

            // Shifts the history one slot toward index 0 and drops the oldest entry, then clears
            // the last slot for the new period. Example: [true,false,true] becomes
            // [false,true,false]; GetReward later sets that last slot to true.
            for (int i = 0; i < _dailyQuestRewardBox.CompletedHistory.Length - 1; i++)
            {
                _dailyQuestRewardBox.CompletedHistory[i] = _dailyQuestRewardBox.CompletedHistory[i + 1];
            }

            _dailyQuestRewardBox.CompletedHistory[_dailyQuestRewardBox.CompletedHistory.Length - 1] = false;

            // UpdateTime is the next reset, so one day earlier is the reset just passed;
            // ActivateGenerator measures from this value to find a missed reset.
            SaveController.GameState.LastDailyQuestUpdate = UpdateTime.AddDays(-1);

            TimeSpan waitingTime = UpdateTime.Subtract(CurrentTimeProvider.CurrentTimeUtc);
            // The timer takes float seconds. Example: 5 h 30 min until the next reset gives 19800.
            Timer.Invoke(UpdateQuests, (float)waitingTime.TotalSeconds);

            OnDataChangeDelegate();
        }

        private void UpdateQuest(DailyActivity activity)
        {
            // Only the first quest of the activity is looked at. An Active quest is replaced and a
            // missing one is added; any other state is left as it is.
            var quest = _dailyQuests.FirstOrDefault(x => x.ActivityType == activity);
            if (quest != null)
            {
                if (quest.State == DailyQuest.DailyQuestState.Active)
                {
                    RemoveDailyQuest(quest);                 
                    AddDailyQuest(activity);
                }
            }
            else
                AddDailyQuest(activity);
        }

        /// <summary>
        /// A quest is added only for an activity whose flag changed, is now on, and has no quest in
        /// the list; the flag arguments come from the comparison in the GeneratorIsActive setter.
        /// </summary>
        private void AddDailyQuestIfNeed(bool photo,bool plants, bool items,bool ads)
        {
            if (!_dailyQuests.Any(x => x.ActivityType == DailyActivity.PhotoFamiliar) && GeneratorIsActive[0])
            {
                if (photo)
                {
                    UpdateQuest(DailyActivity.PhotoFamiliar);
                }
            }


            if (!_dailyQuests.Any(x => x.ActivityType == DailyActivity.CutThePlant) && GeneratorIsActive[1])
            {
                if (plants)
                {
                    UpdateQuest(DailyActivity.CutThePlant);
                }

            }

            if (!_dailyQuests.Any(x => x.ActivityType == DailyActivity.BuyItem) && GeneratorIsActive[2])
            {
                if (items)
                {
                    UpdateQuest(DailyActivity.BuyItem);
                }

            }

            if (!_dailyQuests.Any(x => x.ActivityType == DailyActivity.WatchAds) && GeneratorIsActive[3])
            {
                if (ads)
                {
                    UpdateQuest(DailyActivity.WatchAds);
                }

            }
        }

        public void AddDailyQuest(DailyActivity activity)
        {
            // MakeDailyQuest returns null only for an activity outside its four cases, and then
            // nothing is added.
            var template = MakeDailyQuest(DailyQuestDB.GetTemplateByActivity(activity),activity);
            if (template != null)
            {
                AddDailyQuest(template);
            }
        }

        public void AddDailyQuest(DailyQuest dailyQuest)
        {
            // There is no duplicate check, so the list can hold two quests of one activity;
            // UpdateQuest and AddDailyQuestIfNeed then see only the first or treat the activity as
            // present.
            _dailyQuests.Add(dailyQuest);
            HasNewData = true;
            OnDataChangeDelegate();
        }

        public bool DailyQuestCanBePassed(DailyQuest dailyQuest)
        {
            // Progress is the summed quantity of everything in AddedItemsPool, compared against
            // the first target only, so Targets needs at least one entry. Example: pool quantities
            // 1 and 2 against a target of 3 give 3 >= 3, which is passable; an empty pool sums to
            // 0.
            if (dailyQuest.AddedItemsPool.Sum(x => x.Quantity) >= dailyQuest.Targets[0].Quantity)
            {
                return true;
            }
            return false;
        }

        public void PassDailyQuest(DailyQuest dailyQuest)
        {
            if (!DailyQuestCanBePassed(dailyQuest))
            {
                return;
            }

            // The counter goes up only here; UpdateQuests starts it at zero. A quest passed after
            // reset is removed from the list, so it is not counted twice at the next reset.
            _dailyQuestRewardBox.CompletedQuests++;

            // The quest is removed before its rewards go into the inventory, so it is no longer in
            // _dailyQuests if OnAddItem runs for those items.
            RemoveDailyQuest(dailyQuest);

            for (int i = 0; i < dailyQuest.Rewards.Count; i++)
            {
                PlayerItemsModel.Inventory.Add(dailyQuest.Rewards[i].Id.Name, dailyQuest.Rewards[i].Quantity);
            }

            // Soft currency pays out only for a positive amount. It is gained, announced through
            // DailyQuestCurrencySoftGain with the amount, and passed to RewardMediator under the
            // "Soft" key.
            if (dailyQuest.Soft > 0)
            {
                CurrencyModel.GainCurrency(dailyQuest.Soft, CurrencyType.Soft);
                OnDailyQuestCurrencySoftGainDelegate(dailyQuest.Soft);
                Dictionary<string, int> List = new Dictionary<string, int>
                {
                    {"Soft",dailyQuest.Soft }
                };

                RewardMediator.InitReward(List);
            }

            OnDataChangeDelegate();
        }

        public void ActivateGenerator()
        {
            var now = CurrentTimeProvider.CurrentTimeUtc;
            // TimeSpan.Days counts whole days only, so a missed reset is found once a full 24 h
            // have passed since LastDailyQuestUpdate. Example: with the last update yesterday at
            // 03:00, at 02:59 today the gap is 23 h 59 min, Days is 0, and the timer waits one
            // minute; at 03:01 Days is 1 and the reset runs now.
            if ((now.Subtract(SaveController.GameState.LastDailyQuestUpdate)).Days > 0)
            {
                UpdateQuests();
            }
            else
            {
                var waitingTime = UpdateTime.Subtract(CurrentTimeProvider.CurrentTimeUtc);
                Timer.Invoke(UpdateQuests, (float)waitingTime.TotalSeconds);
            }
        }

        public void GetReward()
        {
            if (CanGetReward)
            {
                // The payout scales with the target. Example: SoftByDailyQuests 5 and a target of
                // 4 quests give 20 soft.
                int resultSoftReward = DailyQuestDB.SoftByDailyQuests * _dailyQuestRewardBox.NeedCompletedQuestsToOpen;
                CurrencyModel.GainCurrency(resultSoftReward, CurrencyType.Soft);
                Dictionary<string, int> List = new Dictionary<string, int>
                {
                    {"Soft",resultSoftReward }
                };
                RewardMediator.InitReward(List);

                // Zeroing the target makes CanGetReward false, so the box pays once per reset.
                _dailyQuestRewardBox.NeedCompletedQuestsToOpen = 0;
                _dailyQuestRewardBox.CompletedQuests = 0;
                // Marks the current period's history slot, which UpdateQuests shifts left at the
                // next reset.
                _dailyQuestRewardBox.CompletedHistory[_dailyQuestRewardBox.CompletedHistory.Length - 1] = true;
                _dailyQuestRewardBox.SoftState = DailyQuestRewardSoftBoxState.Done;

                OnDataChangeDelegate();
            }
        }

        public void GetHardReward()
        {
            if (CanGetHardReward)
            {
                // The amount comes from the subscription data and is also reported to
                // RewardMediator under the "Hard" key.
                CurrencyModel.GainCurrency(InAppPurchases.SubscribitionData.CurrencyCount, CurrencyType.Hard);
                Dictionary<string, int> List = new Dictionary<string, int>
                {
                    {"Hard",InAppPurchases.SubscribitionData.CurrencyCount }
                };
                RewardMediator.InitReward(List);

                _dailyQuestRewardBox.HardState = DailyQuestRewardHardBoxState.Opened;

                OnDataChangeDelegate();
            }
        }

        private DailyQuest MakeDailyQuest(DailyQuestTemplate template, DailyActivity activity)
        {
            var quest = new List<CollectibleParamForDailyQuests>();

            // UnityEngine.Random.Range with ints excludes the maximum, so this is 0 or 1: 0 picks
            // an unlocked area as the target, 1 picks a spot type.
            int subActivityType = UnityEngine.Random.Range(0, 2);

            var unlockedTargets = new List<UnlockID>();

            // An area is a candidate when its unlock state is Complete; GetUnlockState also
            // reports an area with no saved entry as Complete.
            if (GetUnlockState(UnlockID.UL_City) == UnlockState.Complete)
            {
                unlockedTargets.Add(UnlockID.UL_City);
            }

            if (GetUnlockState(UnlockID.UL_Forest) == UnlockState.Complete)
            {
                unlockedTargets.Add(UnlockID.UL_Forest);
            }

            if (GetUnlockState(UnlockID.UL_City_ParkGate) == UnlockState.Complete)
            {
                unlockedTargets.Add(UnlockID.UL_City_ParkGate);
            }

            if (subActivityType == 0)
            {
                // Random.Range(MinCount, MaxCount) includes the minimum and excludes the maximum,
                // so 3 and 6 give 3, 4 or 5. This branch needs at least one entry in
                // unlockedTargets, or indexing the empty list throws. The activity is cast to
                // InventoryType, so the target type is the InventoryType with the same numeric
                // value.
                quest.Add(new CollectibleParamForDailyQuests(
                                new InventoryId((InventoryType)activity, "Any", 1),
                                UnityEngine.Random.Range(template.MinCount, template.MaxCount),
                                unlockedTargets[UnityEngine.Random.Range(0, unlockedTargets.Count)]));
            }
            else
            {

                // Only PhotoFamiliar and CutThePlant set a flag combination. For the other
                // activities locations stays default, and their cases below do not use this
                // target.
                Location locations = default(Location);

                if (activity == DailyActivity.PhotoFamiliar)
                {
                    locations = (Location.Tree | Location.Flower | Location.Urban);
                }

                if (activity == DailyActivity.CutThePlant)
                {
                    locations = (Location.Tree | Location.Flower | Location.OpenField);
                }

                // The combined value is written out as its comma-separated names and split. One
                // name is chosen at random with equal chance and parsed back into a single
                // Location.
                var sample = locations.ToString().Split(',');

                var resultLocation = (Location)(Enum.Parse(typeof(Location), sample[UnityEngine.Random.Range(0, sample.Length)]));

                quest.Add(new CollectibleParamForDailyQuests(
                       new InventoryId((InventoryType)activity, "Any", 1),
                       UnityEngine.Random.Range(template.MinCount, template.MaxCount), resultLocation));
            }

            // Only the PhotoFamiliar and CutThePlant cases use the target built above; WatchAds
            // and BuyItem build their own targets.
            switch (activity)
            {
                case DailyActivity.WatchAds:
                    // WatchAds starts with one empty pool entry because IncrementWatchedAdsCounter
                    // adds to AddedItemsPool[0]; its target is fixed at 3.
                    return new DailyQuest
                    {
                        Name = template.Description,
                        Description = template.Description,
                        ActivityType = activity,
                        AddedItemsPool = new List<CollectibleParamForDailyQuests>() { new CollectibleParamForDailyQuests() },
                        Targets = new List<CollectibleParamForDailyQuests>() { new CollectibleParamForDailyQuests(new InventoryId(InventoryType.Item, "Any", 0), 3) },
                        Rewards = template.Rewards.ToList(),
                        State = DailyQuest.DailyQuestState.InProgress,
                        Soft = template.Soft
                    };

                case DailyActivity.BuyItem:
                    // BuyItem starts with an empty pool and a random target count; purchases reach
                    // it through OnBuyItem.
                    return new DailyQuest
                    {
                        Name = template.Description,
                        Description = template.Description,
                        ActivityType = activity,
                        AddedItemsPool = new List<CollectibleParamForDailyQuests>() { },
                        Targets = new List<CollectibleParamForDailyQuests>() { new CollectibleParamForDailyQuests(
                            new InventoryId(InventoryType.Item, "Any", 0),
                            UnityEngine.Random.Range(template.MinCount, template.MaxCount)) },
                        Rewards = template.Rewards.ToList(),
                        State = DailyQuest.DailyQuestState.InProgress,
                        Soft = template.Soft
                    };

                case DailyActivity.PhotoFamiliar:

                    // The name joins the template text with a location key: DescriptionForSpot for
                    // a spot target, Description for an area target. An area or spot not listed
                    // below leaves the key empty.
                    string descriptionLocation = string.Empty;

                    if (quest[0].CheckByUnlockID)
                    {
                        switch (quest[0].GroupUnlockIDTargets)
                        {
                            case UnlockID.UL_City:
                                descriptionLocation = "SCRIPTABLE_TEXTDB_TEXT_INCITY";
                                break;
                            case UnlockID.UL_Forest:
                                descriptionLocation = "SCRIPTABLE_TEXTDB_TEXT_INFOREST";
                                break;
                            case UnlockID.UL_City_ParkGate:
                                descriptionLocation = "SCRIPTABLE_TEXTDB_TEXT_INPARK";
                                break;
                        }
                    }
                    else
                    {
                        switch (quest[0].LocationTargets)
                        {
                            case Location.Tree:
                                descriptionLocation = "SCRIPTABLE_TEXTDB_TEXT_NEARTREES";
                                break;
                            case Location.Flower:
                                descriptionLocation = "SCRIPTABLE_TEXTDB_TEXT_NEARBUSHES";
                                break;
                            case Location.Urban:
                                descriptionLocation = "SCRIPTABLE_TEXTDB_TEXT_NEARURBAN";
                                break;
                        }
                    }                   

                    return new DailyQuest
                    {
                        Name = (!quest[0].CheckByUnlockID) ? template.DescriptionForSpot + descriptionLocation : template.Description + descriptionLocation,
                        ActivityType = activity,
                        AddedItemsPool = new List<CollectibleParamForDailyQuests>(),
                        Targets = quest,
                        Rewards = template.Rewards.ToList(),
                        State = DailyQuest.DailyQuestState.InProgress,
                        Soft = template.Soft
                    };

                case DailyActivity.CutThePlant:

                    // Named the same way as PhotoFamiliar, but with OpenField in place of Urban,
                    // matching the flag set chosen for CutThePlant.
                    string descriptionPlantLocation = string.Empty;

                    if (quest[0].CheckByUnlockID)
                    {
                        switch (quest[0].GroupUnlockIDTargets)
                        {
                            case UnlockID.UL_City:
                                descriptionPlantLocation = "SCRIPTABLE_TEXTDB_TEXT_INCITY";
                                break;
                            case UnlockID.UL_Forest:
                                descriptionPlantLocation = "SCRIPTABLE_TEXTDB_TEXT_INFOREST";
                                break;
                            case UnlockID.UL_City_ParkGate:
                                descriptionPlantLocation = "SCRIPTABLE_TEXTDB_TEXT_INPARK";
                                break;
                        }
                    }
                    else
                    {
                        switch (quest[0].LocationTargets)
                        {
                            case Location.Tree:
                                descriptionPlantLocation = "SCRIPTABLE_TEXTDB_TEXT_NEARTREES";
                                break;
                            case Location.Flower:
                                descriptionPlantLocation = "SCRIPTABLE_TEXTDB_TEXT_NEARBUSHES";
                                break;
                            case Location.OpenField:
                                descriptionPlantLocation = "SCRIPTABLE_TEXTDB_TEXT_OPENFIELD";
                                break;
                        }
                    }

                    return new DailyQuest
                    {
                        Name = (!quest[0].CheckByUnlockID) ? template.DescriptionForSpot + descriptionPlantLocation : template.Description + descriptionPlantLocation,
                        ActivityType = activity,
                        AddedItemsPool = new List<CollectibleParamForDailyQuests>(),
                        Targets = quest,
                        Rewards = template.Rewards.ToList(),
                        State = DailyQuest.DailyQuestState.InProgress,
                        Soft = template.Soft
                    };

            }
            // Reached only for an activity outside the four cases; AddDailyQuest then adds
            // nothing.
            return null;
        }

        private void RemoveDailyQuest(DailyQuest dailyQuest)
        {
            // A missing quest is only logged, so the caller carries on.
            if (_dailyQuests.Contains(dailyQuest))
            {
                _dailyQuests.Remove(dailyQuest);
            }
            else
            {
                Debug.LogError("Quest " + dailyQuest.Name + " is not exists in list");
            }
        }

        private void OnAddItem(string item, int quntity)
        {
            foreach (var q in _dailyQuests)
            {
                // Only Familiar and Plant items count. Their star rating is read from the item's
                // FamiliarComponent or PlantComponent, and the item must also belong to a
                // collectable group.
                InventoryType type = ItemsDatabase.GetInventoryType(item);
                int star = 0;
                bool doAction = false;

                switch (type)
                {
                    case InventoryType.Familiar:
                        doAction = true;
                        star = ItemDB.GetById(item).GetComponent<FamiliarComponent>().Star;
                        break;
                    case InventoryType.Plant:
                        doAction = true;
                        star = ItemDB.GetById(item).GetComponent<PlantComponent>().Star;
                        break;
                }

                if (doAction)
                {
                    // Whether the quest accepts the item is left to IsSuitable and AddItem.
                    if (q.IsSuitable(PlayerModel))
                    {
                        var group = CollectableGroupsDB.GetByItemID(item);
                        if (group != null)
                        {
                            q.AddItem(new CollectibleParamForDailyQuests(
                                new InventoryId(type, item, star),
                                quntity), group);
                        }
                    }
                }

                // This check runs for every quest on each added item of any type. An already
                // passable quest raises HasNewData and OnDataChange again each time, and several
                // passable quests raise them several times.
                if (DailyQuestCanBePassed(q))
                {
                    HasNewData = true;
                    OnDataChangeDelegate();
                }
            }
        }

        private void OnBuyItem(string itemId, int quantity, int totalPrice, CurrencyType currencyType)
        {
            foreach (var q in _dailyQuests)
            {
                InventoryType type = ItemsDatabase.GetInventoryType(itemId);
                // Every quest is offered the purchase with star 0 and no group; DailyQuest.AddItem
                // decides whether it counts.
                q.AddItem(new CollectibleParamForDailyQuests(
                    new InventoryId(type, itemId, 0),
                        quantity), null);
            }
        }

        private void OnFinishedAds()
        {
            lock (_locker)
            {
                // This only sets the flag; the count goes up on the next poll, within 0.3 s.
                _invokeIncrementor = true;
            }
        }

        private void IncrementWatchedAdsCounter()
        {
            lock (_locker)
            {
                if (_invokeIncrementor)
                {
                    foreach (var quest in _dailyQuests)
                    {
                        if (quest.ActivityType != DailyActivity.WatchAds)
                        {
                            continue;
                        }
                        // AddedItemsPool[0] is the entry MakeDailyQuest prepares for WatchAds
                        // quests, so each poll adds at most 1 per quest.
                        quest.AddedItemsPool[0].Quantity += 1;
                    }
                    _invokeIncrementor = false;
                    OnDataChangeDelegate();
                }
                // The loop is rescheduled on every run, whether or not the flag was set, so it
                // never stops by itself.
                Timer.Invoke(IncrementWatchedAdsCounter, 0.3f);
            }
        }

        private UnlockState GetUnlockState(UnlockID id)
        {
            var state = _unlocksStates.FirstOrDefault(x => x.ID == id);
            if(state != null)
            {
               return state.UnlockState;
            }

            // An area with no saved unlock entry counts as Complete.
            return UnlockState.Complete;
        }  
    }
}

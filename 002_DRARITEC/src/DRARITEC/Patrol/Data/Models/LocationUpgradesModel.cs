/*
 * Tracks each location upgrade's progress in the saved game state and moves it through Ready,
 * InProgress, Finished and then Ready or Complete. StartLocationUpgrade checks and takes currency
 * and items and stamps a completion time. A RuntimeTimer callback, an immediate check or a
 * hard-currency skip then calls FinishLocationUpgrade, which marks the upgrade Finished and posts
 * a quest message. CompleteLocationUpgrade later raises the level, removes that message and
 * chooses Ready or Complete. OnInjected must run before any other member, because every lookup
 * reads the list it binds from SaveController.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.Video;
using DRARITEC.Patrol.Warning;
using DRARITEC.Patrol.TimeManagement;
using UnityDI;
using UnityEngine;


namespace DRARITEC.Patrol.Data.Models
{
   public class LocationUpgradesModel : IDependent
   {
       [Dependency] public ISaveController SaveController { private get; set; }

       [Dependency] public UnlocksDB UnlocksDb { private get; set; }

       [Dependency] public IRuntimeTimer RuntimeTimer { private get; set; }

       [Dependency] public IPlayerItemsModel PlayerItemsModel { private get; set; }

       [Dependency] public CurrencyModel CurrencyModel { private get; set; }

       [Dependency] public VideoCamera VideoCamera { private get; set; }

       [Dependency] public MessagesModel MessagesModel { private get; set; }

       [Dependency] public ICurrentTimeProvider CurrentTimeProvider { private get; set; }

       [Dependency] public CollectableGroupsDB CollectableGroupsDB { private get; set; }

       [Dependency] public ProjectSettingsDB ProjectSettingsDB { private get; set; }

       [Dependency] public AllertHelper AllertHelper { private get; set; }

       /// <summary>
       /// Same list object as GameState.LocationUpgrades, assigned and not copied, so every change
       /// made here lands in the saved state.
       /// </summary>
       private List<LocationUpgradesState> _locationUpgradesStates;

       public LocationUpgradesModel()
       {

       }

       /// <summary>
       /// Each event starts with an empty handler, so raising it never needs a null check even when
       /// nobody has subscribed.
       /// </summary>
       public event Action<LocationUpgradeID> LocationUpgradeStarted = x => { };

       public event Action<LocationUpgradeID> LocationUpgradeFinished = x => { };

       public event Action<LocationUpgradeID> LocationUpgradeComplete = x => { };

       public event Action<int> CurrencySoftSpent = x => { };

       public void OnInjected()
       {
           // The list must be bound first, because adding missing entries and checking offline
           // progress both read it.
           _locationUpgradesStates = SaveController.GameState.LocationUpgrades;

           UpdateLocationUnlocksDatabase();
           // Resumes an upgrade that was in progress at save time: it is finished at once if its
           // time has passed, otherwise the finish is scheduled.
           CheckOfflineProgress();
       }

       /// <summary>
       /// Sets states to their last level and Complete in list order, but the loop stops at
       /// UP_Attic_Attic, so that entry and every entry after it keep their values.
       /// </summary>
       public void DEBUG_UpgradeAll()
       {
           foreach (var lus in _locationUpgradesStates)
           {
               if (lus.ID == LocationUpgradeID.UP_Attic_Attic)
                   break;
               
               // Last valid index of UpgradeLevels, e.g. 4 defined levels give Level 3.
               lus.Level = UnlocksDb.GetLocationUpgradeData(lus.ID).UpgradeLevels.Length - 1;
               lus.LocationUpgradeState = LocationUpgradeState.Complete;

               LocationUpgradeComplete(lus.ID);
           }
       }

       /// <summary>
       /// Jumps to the last level and Complete whatever the current state is; an ID with no saved
       /// state does nothing.
       /// </summary>
       public void ForceMaximizeLocationUpgrade(LocationUpgradeID id)
       {
           var state = _locationUpgradesStates.FirstOrDefault(x => x.ID == id);
           if (state != null)
           {
               var data = UnlocksDb.GetLocationUpgradeData(id);
               var maxLevel = data.UpgradeLevels.Length - 1;

               state.LocationUpgradeState = LocationUpgradeState.Complete;
               state.Level = maxLevel;
               LocationUpgradeComplete(id);
           }
       }

       public void ForceIncreaseLocationUpgrade(LocationUpgradeID id)
       {
           var state = _locationUpgradesStates.FirstOrDefault(x => x.ID == id);
           // Only Ready upgrades change here, so one that is InProgress, Finished or Complete is
           // left as it is.
           if (state != null && state.LocationUpgradeState == LocationUpgradeState.Ready)
           {
               var data = UnlocksDb.GetLocationUpgradeData(id);
               var current = GetLocationUpgradeCurrentLevel(id);
               var maxLevel = data.UpgradeLevels.Length - 1;
               // Keeps Level at or below the last index: with 3 levels, Level 2 is not raised
               // further.
               if (current < maxLevel)
               {
                   state.Level++;
                   LocationUpgradeComplete(id);
               }
           }
       }

       public void ForceDecreaseLocationUpgrade(LocationUpgradeID id)
       {
           var state = _locationUpgradesStates.FirstOrDefault(x => x.ID == id);
           if (state != null && state.LocationUpgradeState == LocationUpgradeState.Ready)
           {
               var current = GetLocationUpgradeCurrentLevel(id);
               // Level never goes below 0.
               if (current > 0)
               {
                   state.Level--;
                   LocationUpgradeComplete(id);
               }
           }
       }

       public void SkipLocationUpgradeWaiting(LocationUpgradeID locationUpgradeID)
       {
           var state = _locationUpgradesStates.FirstOrDefault(x => x.ID == locationUpgradeID);
           if (state == null)
           {
               Debug.LogError("Can't find saved state for location upgrade with ID=" + locationUpgradeID);
               return;
           }
           // The skip price comes from the remaining whole seconds; if the player lacks that much
           // hard currency, nothing is spent or changed.
           var timeTillFinish = GetLocationUpgradeSecondsTillFinish(locationUpgradeID);
           int hardCurrencyCost = ProjectSettingsDB.GetHardCountBySeconds((int)timeTillFinish);
           if (CurrencyModel.CheckIfHasEnoughCurrency(hardCurrencyCost, CurrencyType.Hard))
           {
               CurrencyModel.SpendCurrency(hardCurrencyCost, CurrencyType.Hard);
               // FinishLocationUpgrade acts on the first InProgress state in the list; it does not
               // look up this ID.
               FinishLocationUpgrade();       
           }
       }
       
       /// <summary>
       /// First throws when the ID has no saved state, and so do the other getters below that use
       /// First.
       /// </summary>
       public LocationUpgradeState GetLocationUpgradeState(LocationUpgradeID id)
       {
           var status = _locationUpgradesStates.First(x => x.ID == id);
           return status.LocationUpgradeState;
       }

       /// <summary>
       /// Returns the live list, so callers see later changes to it.
       /// </summary>
       public IEnumerable<LocationUpgradesState> GetLocationUpgradeStates()
       {
           return _locationUpgradesStates;
       }

       public int GetLocationUpgradeCurrentLevel(LocationUpgradeID id)
       {
           var state = _locationUpgradesStates.First(x => x.ID == id);
           return state.Level;
       }

       public int GetLocationUpgradeSecondsTillFinish(LocationUpgradeID id)
       {
           var state = _locationUpgradesStates.First(x => x.ID == id);
           // Negative once the completion time has passed; the cast drops the fraction, e.g. 90.7
           // seconds becomes 90.
           return (int) (state.CompleteDateTime - CurrentTimeProvider.CurrentTimeUtc).TotalSeconds;
       }

       public void StartLocationUpgrade(LocationUpgradeID id)
       {
           // The level being bought is one past the current one, e.g. Level 0 buys
           // UpgradeLevels[1].
           var currentUpgradeLevel = GetLocationUpgradeCurrentLevel(id) + 1;
           var upgradeLevelDefinition = UnlocksDb.GetLocationUpgradeData(id).UpgradeLevels[currentUpgradeLevel];
           // Returns without spending anything when soft currency or required items fall short.
           if (!CheckIfHasEnoughCurrency(id))
               return;
           if (!CheckIfHasEnoughCollectables(id))
               return;

           // Soft currency is spent only when the level has a positive price; a price of 0 counts
           // as enough.
           bool isEnoughSoftBalance = false;
           if (upgradeLevelDefinition.CurrencySoft > 0)
           {
               if (CurrencyModel.CheckIfHasEnoughCurrency(upgradeLevelDefinition.CurrencySoft, CurrencyType.Soft))
               {
                   CurrencyModel.SpendCurrency(upgradeLevelDefinition.CurrencySoft, CurrencyType.Soft);
                   isEnoughSoftBalance = true;
               }
               else
               {
                   AllertHelper.ShowAllertToBank(CurrencyType.Soft);
               }
           }
           else
           {
               isEnoughSoftBalance = true;
           }
           
           if (isEnoughSoftBalance)
           {
               foreach (var requirement in upgradeLevelDefinition.Requirements)
               {
                   // A requirement ID that is not a collectable group names a concrete item, and
                   // that many are removed directly.
                   var group = CollectableGroupsDB.GetByID(requirement.ID);
                   if (group == null)
                   {
                       PlayerItemsModel.Inventory.Remove(requirement.ID, requirement.Quantity);
                   }
                   else
                   {
                       // For a group, each unit of the quantity removes one item, taken from the
                       // first item in the group's list that the player still holds; e.g. quantity
                       // 2 with items A(1) and B(5) removes one A and then one B.
                       string[] items = CollectableGroupsDB.GetByID(requirement.ID).ItemsId;
                       for (int i = 0; i < requirement.Quantity; i++)
                       {
                           foreach (var itemId in items)
                           {
                               if (PlayerItemsModel.Inventory.GetQuantity(itemId) > 0)
                               {
                                    PlayerItemsModel.Inventory.Remove(itemId, 1);
                                    break;
                               }
                           }
                       }
                   }
               }
               var state = _locationUpgradesStates.First(x => x.ID == id);
               state.LocationUpgradeState = LocationUpgradeState.InProgress;
               // The completion time is now plus the level's minutes; CheckOfflineProgress then
               // schedules FinishLocationUpgrade for that moment.
               state.CompleteDateTime = CurrentTimeProvider.CurrentTimeUtc.AddMinutes(upgradeLevelDefinition.TimeInMins);
               CheckOfflineProgress();
               // CurrencySoftSpent fires with the level's price even when that price is 0.
               CurrencySoftSpent(upgradeLevelDefinition.CurrencySoft);
               LocationUpgradeStarted(id);
           }
       }

       /// <summary>
       /// Runs after the Finished stage: it raises Level, then keeps the upgrade Ready while
       /// another level remains. With 3 levels, reaching Level 1 gives 3 &gt; 2 and Ready; reaching
       /// Level 2 gives 3 &gt; 3, which is false, and Complete.
       /// </summary>
       public void CompleteLocationUpgrade(LocationUpgradeID id)
       {
           var state = _locationUpgradesStates.First(x => x.ID == id);
           state.Level++;
           var upgradeLevelDefinition = UnlocksDb.GetLocationUpgradeData(id);
           var maxLevel = upgradeLevelDefinition.UpgradeLevels.Length;
           if (maxLevel > state.Level + 1)
           {
               state.LocationUpgradeState = LocationUpgradeState.Ready;
           }
           else
           {
               state.LocationUpgradeState = LocationUpgradeState.Complete;
           }

           // Removes the quest message posted by FinishLocationUpgrade, which uses the same key of
           // ID plus "finished".
           MessagesModel.RemoveMessage(id + "finished");

           LocationUpgradeComplete(id);
           VideoCamera.PlayVideoByName("UnlockArea.mp4",false);
       }
       
       /// <summary>
       /// Tests only the soft price of the next level, at the same index StartLocationUpgrade uses.
       /// </summary>
       public bool CheckIfHasEnoughCurrency(LocationUpgradeID id)
       {
            
            var currentUpgradeLevel = GetLocationUpgradeCurrentLevel(id) + 1 ;
            var upgradeLevelDefinition = UnlocksDb.GetLocationUpgradeData(id).UpgradeLevels[currentUpgradeLevel];
            return CurrencyModel.CheckIfHasEnoughCurrency(upgradeLevelDefinition.CurrencySoft, CurrencyType.Soft);
       }

       /// <summary>
       /// Every requirement must be met, and the first shortfall returns false. Concrete items and
       /// groups are counted through different PlayerItemsModel queries, matching how
       /// StartLocationUpgrade removes them.
       /// </summary>
       public bool CheckIfHasEnoughCollectables(LocationUpgradeID id)
       {
           var currentUpgradeLevel = GetLocationUpgradeCurrentLevel(id) + 1;
           var upgradeLevelDefinition = UnlocksDb.GetLocationUpgradeData(id).UpgradeLevels[currentUpgradeLevel];
           foreach (var requirement in upgradeLevelDefinition.Requirements)
           {
               var group = CollectableGroupsDB.GetByID(requirement.ID);
               if (group == null)
               {
                   var quantity = PlayerItemsModel.GetConcreteItemQuantity(requirement.ID);
                   if (quantity < requirement.Quantity)
                       return false;
               }
               else
               {
                   var quantity = PlayerItemsModel.GetCollectableGroupItemsQuantity(requirement.ID);
                   if (quantity < requirement.Quantity)
                       return false;
               }
           }
           return true;
       }

       /// <summary>
       /// Adds a Ready, level 0 state for each database upgrade that has no saved state yet;
       /// anyMatch is true when no saved state has that ID. Existing states are kept as saved.
       /// </summary>
       private void UpdateLocationUnlocksDatabase()
       {
           foreach (var unlock in from unlock in UnlocksDb.LocationUpgrades
               let anyMatch = _locationUpgradesStates.All(x => x.ID != unlock.ID)
               where (anyMatch)
               select unlock)
           {
                // MaxLevel stores the last index, e.g. 5 levels give 4.
                _locationUpgradesStates.Add(
                   new LocationUpgradesState
                   { 
                       ID = unlock.ID,
                       Level = 0,
                       LocationUpgradeState = LocationUpgradeState.Ready,
                       MaxLevel = unlock.UpgradeLevels.Length - 1,
                       UnlockId = unlock.LocationID,
                       SceneUnlockId = unlock.LocationSceneID
                   });
           }
       }

       private void CheckOfflineProgress()
       {
           // Only the first InProgress state found is checked or scheduled.
           var inProgressState = _locationUpgradesStates.FirstOrDefault(x => x.LocationUpgradeState == LocationUpgradeState.InProgress);
           if (inProgressState == null)
               return;

           var timeTillCompleteDate = inProgressState.CompleteDateTime - CurrentTimeProvider.CurrentTimeUtc;
           if (timeTillCompleteDate.TotalSeconds <= 0)
           {
               FinishLocationUpgrade();
           }
           else
           {
               // When the timer fires, FinishLocationUpgrade looks up the InProgress state again
               // instead of using this one.
               RuntimeTimer.Invoke(FinishLocationUpgrade, (float) timeTillCompleteDate.TotalSeconds);
           }
       }

       private void FinishLocationUpgrade()
       {
           var inProgressState = _locationUpgradesStates.FirstOrDefault(x => x.LocationUpgradeState == LocationUpgradeState.InProgress);
           if (inProgressState == null)
               return;

           // The work is done but not yet completed by the player; Level is not raised until
           // CompleteLocationUpgrade.
           inProgressState.LocationUpgradeState = LocationUpgradeState.Finished;
           LocationUpgradeFinished(inProgressState.ID);

           var levels = UnlocksDb.GetLocationUpgradeData(inProgressState.ID).UpgradeLevels;

           int nextLevel = GetLocationUpgradeCurrentLevel(inProgressState.ID);

           // Level has not been raised yet, so nextLevel + 1 is the level just built, e.g. Level 1
           // with 3 levels reads levels[2]. If that index is past the end, the current level's
           // definition is used instead.
           var level = (levels.Length > (nextLevel+1)) ? levels[nextLevel + 1] : levels[nextLevel];

           // A message is posted only when the level defines quest text.
           if (!string.IsNullOrEmpty(level.QuestMessage))
           {
               MessagesModel.AddMessage(new Message()
               {
                   Id = inProgressState.ID + "finished",
                   Sender = string.Empty,
                   Status = RecencyStatus.New,
                   Text = level.QuestMessage
               });
           }
       }

       /// <summary>
       /// Like SkipLocationUpgradeWaiting but with no charge here: it checks that the ID has a
       /// state, then finishes the first InProgress upgrade.
       /// </summary>
       public void OnLocationUpgradeQuestHardSkipped(LocationUpgradeID locationUpgradeID)
       {
           var inProgressState = _locationUpgradesStates.FirstOrDefault(x => x.ID == locationUpgradeID);
           if (inProgressState == null)
           {
               Debug.LogError("Can't find saved state for unlock with ID=" + locationUpgradeID);
               return;
           }

           FinishLocationUpgrade();   
       }
   }
}

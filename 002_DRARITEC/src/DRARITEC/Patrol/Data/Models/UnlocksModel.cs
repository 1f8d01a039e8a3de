/*
 * Runs the location unlock lifecycle kept in the saved game state. An unlock starts as Available.
 * StartUnlock pays its soft currency and collectables and makes it InProgress. It becomes Finished
 * when its timer elapses or the wait is skipped, and Complete when CompleteUnlock is called. On
 * injection, states are added for unlocks that are new in the database, and the in-progress one is
 * resumed or finished at once if its time passed while the game was closed. The affordability
 * checks refuse a new start while any unlock is InProgress or Finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityDI;
using UnityEngine;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.TimeManagement;
using DRARITEC.Patrol.Trade;
using DRARITEC.Patrol.Video;

namespace DRARITEC.Patrol.Data.Models
{
    public class UnlocksModel : IDependent
    {

        public event Action<UnlockID> UnlockStarted = (UnlockID x) => { };
        public event Action<UnlockID> UnlockFinished = (UnlockID x) => { };
        public event Action<UnlockID> UnlockComplete = (UnlockID x) => { };
        public event Action<int> CurrencySoftSpent = (int x) => { };

        [Dependency]
        public ISaveController SaveController { private get; set; }

        [Dependency]
        public UnlocksDB UnlocksDb { private get; set; }

        [Dependency]
        public IRuntimeTimer RuntimeTimer { private get; set; }

        [Dependency]
        public IPlayerItemsModel PlayerItemsModel { private get; set; }

        [Dependency]
        public CurrencyModel CurrencyModel { private get; set; }

        [Dependency]
        public MessagesModel MessagesModel { private get; set; }

        [Dependency]
        public VideoCamera VideoCamera { get; set; }

        [Dependency]
        public ICurrentTimeProvider CurrentTimeProvider { private get; set; }

        [Dependency]
        public CollectableGroupsDB CollectableGroupsDB { private get; set; }

        [Dependency]
        public ProjectSettingsDB ProjectSettingsDB { private get; set; }

        [Dependency]
        public UnlockQuestsMediator UnlockQuestsMediator { private get; set; }

        /// <summary>
        /// This is the list object held by the saved game state, so added entries and state changes
        /// land directly in the save data.
        /// </summary>
        private List<UnlocksState> _unlocksStates;

        public void OnInjected()
        {
            // The missing states must be added before CheckOfflineProgress looks for an unlock in
            // progress.
            _unlocksStates = SaveController.GameState.Unlocks;
            UpdateUnlocksDatabase();
            UnlockQuestsMediator.UnlockQuestSkipped += OnUnlockQuestHardSkipped;
            CheckOfflineProgress();
        }

        public void OnDispose()
        {
            UnlockQuestsMediator.UnlockQuestSkipped -= OnUnlockQuestHardSkipped;
        }

        /// <summary>
        /// UnlockComplete is raised for every state, including ones that were already complete.
        /// </summary>
        public void DEBUG_UnlockAll()
        {
            foreach (var unlockState in _unlocksStates)
            {
                unlockState.UnlockState = UnlockState.Complete;
                UnlockComplete(unlockState.ID);
            }
        }

        public void ForceCompleteUnlock(UnlockID id)
        {
            var unlockState = _unlocksStates.FirstOrDefault(x => x.ID == id);
            if (unlockState != null)
            {
                unlockState.UnlockState = UnlockState.Complete;
                UnlockComplete(id);
            }
        }

        public void SkipUnlockWaiting(UnlockID unlockID)
        {
            var unlockState = _unlocksStates.FirstOrDefault(x => x.ID == unlockID);
            if (unlockState == null)
            {
                Debug.LogError("Can't find saved state for unlock with ID=" + unlockID);
                return;
            }
            // The hard-currency cost is derived from the remaining whole seconds. If the player
            // cannot afford it, nothing happens and nothing is logged. FinishUnlock takes no ID;
            // it finishes the first unlock found InProgress.
            var cost = ProjectSettingsDB.GetHardCountBySeconds(GetUnlockSecondsTillFinish(unlockID));
            if (CurrencyModel.CheckIfHasEnoughCurrency(cost, CurrencyType.Hard))
            {
                CurrencyModel.SpendCurrency(cost, CurrencyType.Hard);
                FinishUnlock();
            }
        }

        public UnlockState GetUnlockState(UnlockID id)
        {
            var state = _unlocksStates.FirstOrDefault(x => x.ID == id);
            if (state != null)
            {
                return state.UnlockState;
            }
            // An ID with no saved state is reported as Complete.
            return UnlockState.Complete;
        }

        public IEnumerable<UnlocksState> GetUnlockStates()
        {
            return _unlocksStates;
        }

        /// <summary>
        /// Builds a flag set by OR-ing every UnlockID whose unlock is complete. For example, if
        /// complete IDs had the values 1 and 4, the result would be 5. Every enum value other than
        /// EveryLocation and Nothing needs a saved state, because CheckIfUnlockComplete uses First.
        /// </summary>
        public UnlockID GetUnlockState()
        {
            var result = (UnlockID)0;
            string[] names = Enum.GetNames(typeof(UnlockID));
            for (int i = 0; i < names.Length; i++)
            {
                UnlockID type = (UnlockID)((int)Enum.Parse(typeof(UnlockID), names[i]));

                if (CheckIfUnlockComplete(type))
                {
                    result |= type;
                }
            }
            return result;
        }

        private bool CheckIfUnlockComplete(UnlockID id)
        {
            if (id == UnlockID.EveryLocation)
            {
                // EveryLocation counts as complete as soon as any single unlock is complete.
                return _unlocksStates.Any(x => x.UnlockState == UnlockState.Complete);
            }
            if (id == UnlockID.Nothing)
            {
                return false;
            }
            return _unlocksStates.First(x => x.ID == id).UnlockState == UnlockState.Complete;
        }

        public int GetUnlockSecondsTillFinish(UnlockID id)
        {
            // The (int) cast truncates toward zero, so 90.7 seconds gives 90. The result is
            // negative once the completion time has passed.
            return (int)(_unlocksStates.First(x => x.ID == id).CompleteDateTime - CurrentTimeProvider.CurrentTimeUtc).TotalSeconds;
        }

        /// <summary>
        /// StartUnlock checks affordability, pays the soft currency, consumes the requirements and
        /// marks the unlock InProgress with its completion time. It then hands the unlock to
        /// CheckOfflineProgress, which schedules FinishUnlock, or runs it at once when TimeInMins
        /// is 0.
        /// </summary>
        public void StartUnlock(UnlockID id)
        {
            if (!CheckIfHasEnoughCurrency(id)) { return; }
            if (!CheckIfHasEnoughCollectables(id)) { return; }

            if (UnlocksDb.GetLocationUnlockData(id).CurrencySoft > 0)
            {
                CurrencyModel.SpendCurrency(UnlocksDb.GetLocationUnlockData(id).CurrencySoft, CurrencyType.Soft);
            }
            var requirements = UnlocksDb.GetLocationUnlockData(id).Requirements;
            foreach (var requirement in requirements)
            {
                // A requirement ID is either a concrete item or a collectable group. For a group,
                // one item is removed per unit of Quantity, taking the first listed group item the
                // inventory still holds. For example, with Quantity 2, group [a, b] and inventory
                // a:1, b:5, the code removes a and then b.
                var definition = CollectableGroupsDB.GetByID(requirement.ID);
                if (definition == null)
                {
                    PlayerItemsModel.Inventory.Remove(requirement.ID, requirement.Quantity);
                }
                else
                {
                    var groupItems = CollectableGroupsDB.GetByID(requirement.ID).ItemsId;
                    for (int i = 0; i < requirement.Quantity; i++)
                    {
                        foreach (var item in groupItems)
                        {
                            if (PlayerItemsModel.Inventory.GetQuantity(item) > 0)
                            {
                                PlayerItemsModel.Inventory.Remove(item, 1);
                                break;
                            }
                        }
                    }
                }
            }

            _unlocksStates.First(x => x.ID == id).UnlockState = UnlockState.InProgress;
            _unlocksStates.First(x => x.ID == id).CompleteDateTime = CurrentTimeProvider.CurrentTimeUtc.AddMinutes(UnlocksDb.GetLocationUnlockData(id).TimeInMins);

            // CheckOfflineProgress here serves as the scheduler for the unlock just started.
            CheckOfflineProgress();

            // CurrencySoftSpent is raised even when the unlock cost 0.
            CurrencySoftSpent(UnlocksDb.GetLocationUnlockData(id).CurrencySoft);
            UnlockStarted(id);
        }

        public void CompleteUnlock(UnlockID id)
        {
            _unlocksStates.First(x => x.ID == id).UnlockState = UnlockState.Complete;

            // The key matches the Id FinishUnlock gives its quest message, so that message is
            // removed.
            MessagesModel.RemoveMessage(id + "finished");
            UnlockComplete(id);
            VideoCamera.PlayVideoByName("UnlockArea.mp4", false);
        }

        public bool CheckIfHasEnoughCurrency(UnlockID unlockID)
        {
            // Any unlock that is InProgress or Finished blocks every new start, whatever the
            // balance.
            if (_unlocksStates.Any(x => x.UnlockState == UnlockState.InProgress || x.UnlockState == UnlockState.Finished))
            {
                return false;
            }
            return CurrencyModel.CheckIfHasEnoughCurrency(UnlocksDb.GetLocationUnlockData(unlockID).CurrencySoft, CurrencyType.Soft);
        }

        public bool CheckIfHasEnoughCollectables(UnlockID unlockID)
        {
            if (_unlocksStates.Any(x => x.UnlockState == UnlockState.InProgress || x.UnlockState == UnlockState.Finished))
            {
                return false;
            }

            var reqList = UnlocksDb.GetLocationUnlockData(unlockID).Requirements;
            foreach (var requirement in reqList)
            {
                var definition = CollectableGroupsDB.GetByID(requirement.ID);
                if (definition == null)
                {
                    //wares id
                    if (PlayerItemsModel.GetConcreteItemQuantity(requirement.ID) < requirement.Quantity)
                    {
                        return false;
                    }
                }
                else
                {
                    if (PlayerItemsModel.GetCollectableGroupItemsQuantity(requirement.ID) < requirement.Quantity)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        private void FinishUnlock()
        {
            var unlockProcessState = _unlocksStates.FirstOrDefault(x => x.UnlockState == UnlockState.InProgress);
            if (unlockProcessState == null) return;

            // UnlockFinished is raised while the state is still InProgress, so handlers see the
            // old state.
            UnlockFinished(unlockProcessState.ID);
            unlockProcessState.UnlockState = UnlockState.Finished;
            var definition = UnlocksDb.GetLocationUnlockData(unlockProcessState.ID);

            // A message is posted only when the definition has quest text.
            if (!string.IsNullOrEmpty(definition.QuestMessage))
            {
                MessagesModel.AddMessage(new Message()
                {
                    Id = definition.ID + "finished",
                    Sender = string.Empty,
                    Status = RecencyStatus.New,
                    Text = definition.QuestMessage
                });
            }
        }

        private void UpdateUnlocksDatabase()
        {
            // Only database unlocks without a saved state are added, so existing progress is kept.
            // Unlocks flagged InitialUnlocked start as Complete.
            foreach (var unlock in UnlocksDb.LocationUnlocks.Where(unlock => _unlocksStates.All(x => x.ID != unlock.ID)))
            {
                _unlocksStates.Add(new UnlocksState { ID = unlock.ID, UnlockState = unlock.InitialUnlocked ? UnlockState.Complete : UnlockState.Available });
            }
        }

        private void CheckOfflineProgress()
        {
            var unlockInProgress = _unlocksStates.FirstOrDefault(x => x.UnlockState == UnlockState.InProgress);
            if (unlockInProgress == null) return;

            var timeDifference = unlockInProgress.CompleteDateTime - CurrentTimeProvider.CurrentTimeUtc;
            // A completion time already reached, such as one that passed while offline, finishes
            // the unlock immediately. Otherwise a runtime timer calls FinishUnlock after the
            // remaining seconds.
            if (timeDifference.TotalSeconds <= 0)
            {
                FinishUnlock();
            }
            else
            {
                RuntimeTimer.Invoke(FinishUnlock, (float)timeDifference.TotalSeconds);
            }
        }

        /// <summary>
        /// A skipped unlock quest finishes the in-progress unlock without charging any currency.
        /// </summary>
        private void OnUnlockQuestHardSkipped(UnlockID unlockID)
        {
            var unlockState = _unlocksStates.FirstOrDefault(x => x.ID == unlockID);
            if (unlockState == null)
            {
                Debug.LogError("Can't find saved state for unlock with ID=" + unlockID);
                return;
            }
            FinishUnlock();
        }
    }

}

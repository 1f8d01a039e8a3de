/*
 * Turns unlock and location-upgrade lifecycle events into quest entries: when one starts, a
 * cooldown quest keyed by the ID's enum name is added; when it finishes, that quest is replaced by
 * a text quest and tracking is switched on for the linked interactive object; when it completes,
 * the quest is removed and tracking is switched off. Each handler first drops IDs on its exception
 * list and IDs with no data in UnlocksDB. A hard-skipped quest goes the other way: its ID is
 * parsed back to an interactive object, which is routed to an unlock-skip event or to the upgrades
 * model. OnInjected must run before any event arrives, and OnDispose detaches the same handlers.
 */
using System;
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.TimeManagement;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Managers
{
	public class UnlockQuestsMediator : IDependent
	{
		[Dependency]
		public UnlocksModel UnlocksModel { private get; set; }

		[Dependency]
		public LocationUpgradesModel LocationUpgradesModel { private get; set; }

		[Dependency]
		public QuestsModel QuestsModel { private get; set; }

		[Dependency]
		public UnlocksDB UnlocksDB { private get; set; }

		[Dependency]
		public InteractiveObjectsDB InteractiveObjectsDB { private get; set; }

		[Dependency]
		public ICurrentTimeProvider CurrentTimeProvider { private get; set; }

		/// <summary>
		/// Unlock IDs ignored by all three unlock handlers; the array is empty, so no unlock is
		/// filtered out.
		/// </summary>
		private UnlockID[] _exceptionUnlocks = new UnlockID[] { };

		/// <summary>
		/// Upgrade IDs ignored by all three upgrade handlers, so this upgrade never gets quests
		/// from here.
		/// </summary>
		private LocationUpgradeID[] _exceptionUpgrades = new[] { LocationUpgradeID.UP_Attic_ChristmasTree };
		/// <summary>
		/// Both events start with an empty handler so Invoke works with no subscribers.
		/// </summary>
		public event Action<UnlockID> UnlockQuestSkipped = (x) => { };
		public event Action<InteractiveObjectID, bool> ChangeTrackingState = (x, y) => { };

		public void OnInjected()
		{
			UnlocksModel.UnlockStarted += OnUnlockStarted;
			UnlocksModel.UnlockFinished += OnUnlockFinished;
			UnlocksModel.UnlockComplete += OnUnlockComplete;
			LocationUpgradesModel.LocationUpgradeStarted += OnLocationUpgradeStarted;
			LocationUpgradesModel.LocationUpgradeFinished += OnLocationUpgradeFinished;
			LocationUpgradesModel.LocationUpgradeComplete += OnLocationUpgradeComplete;
			QuestsModel.QuestTimeHardSkipped += OnQuestWaitingSkipped;
		}

		public void OnDispose()
		{
			UnlocksModel.UnlockStarted -= OnUnlockStarted;
			UnlocksModel.UnlockFinished -= OnUnlockFinished;
			UnlocksModel.UnlockComplete -= OnUnlockComplete;
			LocationUpgradesModel.LocationUpgradeStarted -= OnLocationUpgradeStarted;
			LocationUpgradesModel.LocationUpgradeFinished -= OnLocationUpgradeFinished;
			LocationUpgradesModel.LocationUpgradeComplete -= OnLocationUpgradeComplete;
			QuestsModel.QuestTimeHardSkipped -= OnQuestWaitingSkipped;
		}

		#region Unlocks

		private void OnUnlockStarted(UnlockID unlockID)
		{
			if (_exceptionUnlocks.Contains(unlockID))
				return;

			if (UnlocksDB.GetLocationUnlockData(unlockID) == null)
				return;

			var objectID = InteractiveObjectsDB.GetInteractiveObjectID(unlockID);

			// The quest ID is the enum name, the same key the finish and complete handlers later
			// remove; the timer is TimeInMins * 60, e.g. 15 minutes gives 900 seconds.
			QuestsModel.AddNewCooldownQuest(unlockID.ToString(), UnlocksDB.GetLocationUnlockData(unlockID).QuestTitle,
				String.Empty, objectID,
				new State.CooldownParam
				{
					TimeQuestStart = CurrentTimeProvider.CurrentTimeUtc,
					SecondsToUnlock = UnlocksDB.GetLocationUnlockData(unlockID).TimeInMins * 60
				}, false);
		}

		private void OnUnlockFinished(UnlockID unlockID)
		{
			if (_exceptionUnlocks.Contains(unlockID))
				return;

			if (UnlocksDB.GetLocationUnlockData(unlockID) == null)
				return;

			// Removes the cooldown quest under the same key before adding the text quest, so the
			// two share that ID.
			QuestsModel.RemoveQuest(unlockID.ToString());
			QuestsModel.AddNewTextQuest(unlockID.ToString(), UnlocksDB.GetLocationUnlockData(unlockID).QuestTitle,
				UnlocksDB.GetLocationUnlockData(unlockID).QuestMessage,
				InteractiveObjectsDB.GetInteractiveObjectID(unlockID), false);

			var ItemId = InteractiveObjectsDB.GetInteractiveObjectID(unlockID);
			ChangeTrackingState.Invoke(ItemId, true);
		}

		private void OnUnlockComplete(UnlockID unlockID)
		{
			if (_exceptionUnlocks.Contains(unlockID))
				return;

			if (UnlocksDB.GetLocationUnlockData(unlockID) == null)
				return;

			QuestsModel.RemoveQuest(unlockID.ToString());
			var ItemId = InteractiveObjectsDB.GetInteractiveObjectID(unlockID);
			ChangeTrackingState.Invoke(ItemId, false);
		}

		#endregion

		#region LocationUpgrades

		private void OnLocationUpgradeStarted(LocationUpgradeID locationUpgradeID)
		{
			if (_exceptionUpgrades.Contains(locationUpgradeID))
				return;

			if (UnlocksDB.GetLocationUpgradeData(locationUpgradeID) == null)
				return;

			// Reads the entry one above the current level, e.g. current level 2 takes
			// UpgradeLevels[3].
			var levelDef = LocationUpgradesModel.GetLocationUpgradeCurrentLevel(locationUpgradeID) + 1;

			var upgradeData = UnlocksDB.GetLocationUpgradeData(locationUpgradeID).UpgradeLevels[levelDef];

			var objectID = InteractiveObjectsDB.GetInteractiveObjectID(locationUpgradeID);
			QuestsModel.AddNewCooldownQuest(locationUpgradeID.ToString(), upgradeData.QuestTitle,
				String.Empty, objectID,
				new State.CooldownParam
				{
					TimeQuestStart = CurrentTimeProvider.CurrentTimeUtc,
					SecondsToUnlock = upgradeData.TimeInMins * 60
				}, false);
		}

		private void OnLocationUpgradeFinished(LocationUpgradeID locationUpgradeID)
		{
			if (_exceptionUpgrades.Contains(locationUpgradeID))
				return;

			if (UnlocksDB.GetLocationUpgradeData(locationUpgradeID) == null)
				return;

			// Same lookup as the start handler, so title and message come from index current level
			// + 1 at the time this event fires.
			var levelDef = LocationUpgradesModel.GetLocationUpgradeCurrentLevel(locationUpgradeID) + 1;

			var upgradeData = UnlocksDB.GetLocationUpgradeData(locationUpgradeID).UpgradeLevels[levelDef];
			QuestsModel.RemoveQuest(locationUpgradeID.ToString());
			QuestsModel.AddNewTextQuest(locationUpgradeID.ToString(), upgradeData.QuestTitle,
				upgradeData.QuestMessage,
				InteractiveObjectsDB.GetInteractiveObjectID(locationUpgradeID), false);

			var ItemId = InteractiveObjectsDB.GetInteractiveObjectID(locationUpgradeID);
			ChangeTrackingState.Invoke(ItemId, true);
		}

		private void OnLocationUpgradeComplete(LocationUpgradeID locationUpgradeID)
		{
			if (_exceptionUpgrades.Contains(locationUpgradeID))
				return;

			if (UnlocksDB.GetLocationUpgradeData(locationUpgradeID) == null)
				return;

			QuestsModel.RemoveQuest(locationUpgradeID.ToString());
			var ItemId = InteractiveObjectsDB.GetInteractiveObjectID(locationUpgradeID);
			ChangeTrackingState.Invoke(ItemId, false);
		}

		#endregion

		private void OnQuestWaitingSkipped(string questID)
		{
			// Rewrites this one quest ID to a different spelling before it is parsed as an
			// InteractiveObjectID name.
			if (questID == "UP_City_SquareFontain") {
				questID = "UP_City_SquareFountain";
			}

			// Fallback if parsing fails: the type lookup below then runs for NPC_Alyonka.
			var objectId = InteractiveObjectID.NPC_Alyonka;
			try {
				// Parses the quest ID as an InteractiveObjectID member name; on failure the
				// message is logged and the fallback is kept.
				objectId = (InteractiveObjectID) Enum.Parse(typeof(InteractiveObjectID), questID);
			}
			catch {
				Debug.Log("Interactive object ID can't parse" + questID);
			}

			var objectType = InteractiveObjectsDB.GetInteractiveObjectType(objectId);

			// Unlocks are passed out through UnlockQuestSkipped, upgrades go straight to the
			// upgrades model, and any other object type does nothing.
			if (objectType == InteractiveObjectType.Unlock) {
				var unlockid = InteractiveObjectsDB.GetUnlockID(objectId);
				UnlockQuestSkipped.Invoke(unlockid);
			}
			else if (objectType == InteractiveObjectType.LocationUpgrade) {
				var upgradeID = InteractiveObjectsDB.GetLocationUpgradeID(objectId);
				LocationUpgradesModel.OnLocationUpgradeQuestHardSkipped(upgradeID);
			}
		}
	}
}

/*
 * Keeps the player's quests in the dictionary taken from the save state and offers creation,
 * lookup, marking, removal and progress queries over it. Collect quests have their Collected
 * counts recomputed from the inventory when a quest is created and whenever the inventory raises
 * OnCollectionChanged; OnInjected subscribes to that event and OnDispose unsubscribes. Each
 * quest's RecencyStatus and the shared HasNewData flag record whether the player has seen new or
 * completed quests. ChangeMarkedQuest clears every mark before setting one, so that path leaves a
 * single marked quest. All injected dependencies must be set before any member that touches
 * CachedQuests runs.
 */
namespace DRARITEC.Patrol.Data.Models
{
	using DRARITEC.Patrol.Data.Definition;
	using DRARITEC.Patrol.Data.State;
	using DRARITEC.Patrol.InteractiveObject;
	using DRARITEC.Patrol.Items;
	using DRARITEC.Patrol.TimeManagement;
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Diagnostics.CodeAnalysis;
	using global::System.Linq;
	using UnityDI;
	using UnityEngine;

	[SuppressMessage("Microsoft.StyleCop.CSharp.OrderingRules", "SA1204:StaticElementsMustAppearBeforeInstanceElements", Justification = "Reviewed. Suppression is OK here."), SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Reviewed. Suppression is OK here.")]
	public sealed class QuestsModel : IDependent
	{
		/// <summary>
		/// Holds whatever SaveController.GameState.Quests returned on first access; later reads
		/// reuse it and do not go back to the save state.
		/// </summary>
		private Dictionary<string, Quest> _quests;

		public event Action QuestModelChanged = delegate
		{
		};

		public event Action<IQuest> MarkedQuestChanged = delegate
		{
		};

		public event Action OnDataRead = delegate
		{
		};

		public event Action<string> QuestTimeHardSkipped = delegate
		{
		};

		public event Action<IQuest> OnQuestPassed = delegate
		{
		};

		private Dictionary<string, Quest> CachedQuests
		{
			get
			{
				// Lazy fetch, so SaveController must already be injected the first time any quest
				// member is used.
				if (_quests == null)
				{
					_quests = SaveController.GameState.Quests;
				}

				return _quests;
			}
		}

		[Dependency]
		public ISaveController SaveController { private get; set; }

		[Dependency]
		public IPlayerItemsModel PlayerItemsModel { get; private set; }

		[Dependency]
		public ICurrentTimeProvider CurrentTimeProvider { get; set; }

		[Dependency]
		public CollectableGroupsDB CollectableGroupsDB { get; private set; }

		[Dependency]
		public ItemDB ItemDB { get; private set; }

		/// <summary>
		/// The flag itself lives in the save state; only setting it to false has side effects.
		/// </summary>
		public bool HasNewData
		{
			get
			{
				return SaveController.GameState.QuestStateHasNewData;
			}

			set
			{
				SaveController.GameState.QuestStateHasNewData = value;

				// Clearing the flag moves every quest to Readed, or to CollectedAndReaded if it
				// was Collected, and then raises OnDataRead.
				if (!value)
				{
					foreach (var quest in CachedQuests.Values)
					{
						if (quest.RecencyStatus != RecencyStatus.Collected)
						{
							quest.RecencyStatus = RecencyStatus.Readed;
						}
						else
						{
							quest.RecencyStatus = RecencyStatus.CollectedAndReaded;
						}
					}

					OnDataRead();
				}
			}
		}

		public IEnumerable<IQuest> Quests
		{
			get
			{
				return CachedQuests.Values.Cast<IQuest>();
			}
		}

		public void OnInjected()
		{
			// Subscribes first, then runs the handler once so the counts match the inventory as it
			// is at injection time; this call also fills the _quests cache.
			PlayerItemsModel.Inventory.OnCollectionChanged += OnInventoryItemsChanged;
			OnInventoryItemsChanged();
		}

		public void OnDispose()
		{
			PlayerItemsModel.Inventory.OnCollectionChanged -= OnInventoryItemsChanged;
		}

		public IEnumerable<IQuest> GetUnPassedQuests()
		{
			return Quests.Where(q => q.QuestStatus != QuestStatus.Passed);
		}

		public IQuest GetQuestById(string id)
		{
			// Unknown ids return null; a null id makes Dictionary.ContainsKey throw.
			if (CachedQuests.ContainsKey(id))
			{
				return CachedQuests[id];
			}
			else
			{
				return null;
			}
		}

		public void AddNewCollectibleQuest(string id, string questTitle, string questDesc, InteractiveObjectID interactiveObjectID, IEnumerable<CollectibleParam> toCollect, bool marked)
		{
			// The default CooldownParam is still given a start time by CreateQuestWithAdd.
			CreateQuestWithAdd(
				id,
				questTitle,
				questDesc,
				interactiveObjectID,
				QuestType.Collect,
				QuestStatus.Collecting,
				new CooldownParam(),
				toCollect,
				marked);
		}

		public void AddNewCooldownQuest(string id, string questTitle, string questDesc, InteractiveObjectID interactiveObjectID, CooldownParam cooldownParam, bool marked)
		{
			CreateQuestWithAdd(
				id,
				questTitle,
				questDesc,
				interactiveObjectID,
				QuestType.WaitTime,
				QuestStatus.Cooldown,
				cooldownParam,
				new CollectibleParam[] { },
				marked);
		}

		public void AddNewTextQuest(string id, string questTitle, string questDesc, InteractiveObjectID interactiveObjectID, bool marked)
		{
			CreateQuestWithAdd(
				id,
				questTitle,
				questDesc,
				interactiveObjectID,
				QuestType.TextDescription,
				QuestStatus.Text,
				new CooldownParam(),
				new CollectibleParam[] { },
				marked);
		}

		public void ChangeMarkedQuest(string questId)
		{
			// An unknown id changes nothing and raises no event.
			if (CachedQuests.ContainsKey(questId))
			{
				var questToMark = CachedQuests[questId];

				foreach (var pair in CachedQuests)
				{
					pair.Value.Mark = false;
				}

				questToMark.Mark = true;

				MarkedQuestChanged(questToMark);
			}
		}

		public IQuest GetMarkedQuest()
		{
			// Returns the first marked quest in dictionary enumeration order, or null if none is
			// marked.
			foreach (var pair in CachedQuests)
			{
				if (pair.Value.Mark)
				{
					return pair.Value;
				}
			}

			return null;
		}

		public void RemoveQuest(string id)
		{
			if (CachedQuests.ContainsKey(id))
			{
				// OnQuestPassed is raised before the removal, so handlers can still find the quest
				// in the dictionary.
				OnQuestPassed(CachedQuests[id]);
				CachedQuests.Remove(id);

				// If no New quest remains, clearing HasNewData also marks every remaining quest as
				// read.
				if (!CachedQuests.Values.Any(x => x.RecencyStatus == RecencyStatus.New))
				{
					HasNewData = false;
				}

				QuestModelChanged();
			}

			// Runs even when the id was not found. If quests remain and none is marked, the first
			// key in enumeration order receives the mark.
			if (CachedQuests.Count > 0)
			{
				if (CachedQuests.All(x => x.Value.Mark == false))
				{
					ChangeMarkedQuest(CachedQuests[CachedQuests.Keys.First()].Id);
				}
			}
		}

		public void ChangeQuestCooldown(string id, CooldownParam cooldownParam)
		{
			if (IsQuestExist(id))
			{
				// The whole cooldown param is replaced; unlike creation, TimeQuestStart is not
				// stamped here.
				CachedQuests[id].CooldownParam = cooldownParam;

				// The quest is flagged New again and QuestTimeHardSkipped carries its id to
				// listeners. Unknown ids only log an error.
				HasNewData = true;

				CachedQuests[id].RecencyStatus = RecencyStatus.New;
				QuestModelChanged();
				QuestTimeHardSkipped(id);
			}
		}

		public bool CheckIfAnyQuestsRequires(string collectibleGroupName)
		{
			var resualt = false;

			// Reads _quests directly, so the cache must already have been filled, which OnInjected
			// does.
			var questsCollecting = _quests.Values.Where(x => x.QuestStatus == QuestStatus.Collecting).ToArray();
			foreach (var quest in questsCollecting)
			{
				// Entries that do not resolve to a group are skipped. The method returns true on
				// the first collecting quest that has an entry whose group name matches.
				foreach (var collectibleParams in quest.CollectibleParams)
				{
					var group = CollectableGroupsDB.GetByID(collectibleParams.CollectItemName);
					if (group != null)
					{
						if (group.Name == collectibleGroupName)
						{
							return true;
						}
					}
				}
			}

			return resualt;
		}

		public bool CheckIfMarkedQuestsRequiresAndNotCollected(string collectibleGroupName)
		{
			// Only the first marked Collect quest is checked. For example, an entry in the named
			// group with Collected 2 and NeedToCollect 5 returns true, while one at 5 of 5 does
			// not.
			var quest = _quests.Values.FirstOrDefault(x => x.Mark == true && x.QuestType == QuestType.Collect);

			if (quest == null)
			{
				return false;
			}

			foreach (var collectibleParams in quest.CollectibleParams)
			{
				var group = CollectableGroupsDB.GetByID(collectibleParams.CollectItemName);
				if (group == null)
				{
					continue;
				}

				if (group.Name == collectibleGroupName && collectibleParams.Collected < collectibleParams.NeedToCollect)
				{
					return true;
				}
			}

			return false;
		}

		private bool IsQuestExist(string id)
		{
			if (CachedQuests.ContainsKey(id))
			{
				return true;
			}

			Debug.LogError("cant modify quest. no quest with id = " + id);
			return false;
		}

		private void CreateQuestWithAdd(
				string id,
				string questTitle,
				string questDesc,
				InteractiveObjectID interactiveObjectID,
				QuestType type,
				QuestStatus questStatus,
				CooldownParam cooldownParam,
				IEnumerable<CollectibleParam> toCollect,
				bool marked)
		{
			// The start time is set on the cooldown param before it is stored in the quest.
			cooldownParam.TimeQuestStart = CurrentTimeProvider.CurrentTimeUtc;

			Quest quest = new Quest
			{
				Id = id,
				QuestType = type,
				QuestTitle = questTitle,
				InteractiveObjectID = interactiveObjectID,
				CooldownParam = cooldownParam,
				QuestDescription = questDesc,
				QuestStatus = questStatus,
				Mark = marked,
				CollectibleParams = toCollect.ToList(),
				RecencyStatus = RecencyStatus.New
			};

			FillCollectibleImages(quest.CollectibleParams);

			// An existing quest with the same id is overwritten.
			CachedQuests[id] = quest;

			// Counts are filled before HasNewData is raised, so listeners see current progress.
			RecalculateColectibleItems();

			HasNewData = true;

			// A quest passed as marked, or the only quest in the model, becomes the sole marked
			// quest.
			if (quest.Mark)
			{
				ChangeMarkedQuest(quest.Id);
			}
			else if (CachedQuests.Count == 1)
			{
				ChangeMarkedQuest(quest.Id);
			}

			QuestModelChanged();
		}

		private void FillCollectibleImages(List<CollectibleParam> collectibleParams)
		{
			foreach (var collection in collectibleParams)
			{
				// Matches a group by Name equal to CollectItemName and copies only the texture
				// name. Entries with no group or no texture keep their current value.
				CollectibleGroup group = CollectableGroupsDB.CollectibleGroups.FirstOrDefault(x => x.Name == collection.CollectItemName);
				if (group != null && group.Texture != null)
				{
					collection.CollectItemTexture = group.Texture.name;
				}
			}
		}

		private void OnInventoryItemsChanged()
		{
			var questsCollecting = CachedQuests.Values.Where(x => x.QuestStatus == QuestStatus.Collecting);

			bool anyItGroupChanged = false;

			foreach (var quest in questsCollecting)
			{
				foreach (var collectibleParams in quest.CollectibleParams)
				{
					// If the name is not a group, it is counted as a single item. Otherwise the
					// quantities of all item ids in the group are summed.
					var group = CollectableGroupsDB.GetByID(collectibleParams.CollectItemName);
					if (group == null)
					{
						int quantity = PlayerItemsModel.Inventory.GetQuantity(collectibleParams.CollectItemName);
						// Collected is clamped to NeedToCollect. With NeedToCollect 3, holding 5
						// gives 3 and holding 2 gives 2.
						collectibleParams.Collected = collectibleParams.NeedToCollect >= quantity ? quantity : collectibleParams.NeedToCollect;
						// Set for every processed entry, so QuestModelChanged fires whenever any
						// collecting quest has an entry, even if no count changed.
						anyItGroupChanged = true;
					}
					else
					{
						int quantity = 0;
						foreach (var item in group.ItemsId)
						{
							quantity += PlayerItemsModel.Inventory.GetQuantity(item);
						}

						collectibleParams.Collected = collectibleParams.NeedToCollect >= quantity ? quantity : collectibleParams.NeedToCollect;
						anyItGroupChanged = true;
					}

				}

				// A complete quest not yet read becomes Collected and raises HasNewData again,
				// even if it was already Collected. A quest with no entries counts as complete. A
				// quest that drops below its target falls back from Collected or
				// CollectedAndReaded to Readed.
				if (quest.CollectibleParams.All(x => x.Collected >= x.NeedToCollect) && quest.RecencyStatus != RecencyStatus.CollectedAndReaded)
				{
					quest.RecencyStatus = RecencyStatus.Collected;

					HasNewData = true;
				}
				else if (quest.CollectibleParams.Any(x => x.Collected < x.NeedToCollect) && quest.RecencyStatus == RecencyStatus.CollectedAndReaded)
				{
					quest.RecencyStatus = RecencyStatus.Readed;
				}
				else if (quest.CollectibleParams.Any(x => x.Collected < x.NeedToCollect) && quest.RecencyStatus == RecencyStatus.Collected)
				{
					quest.RecencyStatus = RecencyStatus.Readed;
				}
			}

			if (anyItGroupChanged == true)
			{
				QuestModelChanged();
			}
		}

		private void RecalculateColectibleItems()
		{
			// Uses the same clamping as the inventory handler but goes through PlayerItemsModel
			// helpers. It raises no events and leaves RecencyStatus unchanged; the caller handles
			// both.
			var questsCollecting = CachedQuests.Values.Where(x => x.QuestStatus == QuestStatus.Collecting);
			foreach (var quest in questsCollecting)
			{
				foreach (var collectibleParams in quest.CollectibleParams)
				{
					int quantity = 0;

					var group = CollectableGroupsDB.GetByID(collectibleParams.CollectItemName);
					if (group == null)
					{
						quantity = PlayerItemsModel.GetConcreteItemQuantity(collectibleParams.CollectItemName);
					}
					else
					{
						quantity = PlayerItemsModel.GetCollectableGroupItemsQuantity(collectibleParams.CollectItemName);
					}

					collectibleParams.Collected = collectibleParams.NeedToCollect >= quantity ? quantity : collectibleParams.NeedToCollect;
				}
			}
		}
	}
}

/*
 * Serializable state of one daily quest: targets, rewards, a soft amount and a pool of items
 * counted toward it. AddItem keeps only items whose inventory type matches the quest's activity by
 * numeric value, then filters them by the first target's location or unlock flags. IsSuitable
 * tests the same unlock flags against the player's last visited teleport. Both methods read
 * Targets[0], so each quest needs at least one target.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using JetBrains.Annotations;
using UnityEngine;


namespace DRARITEC.Patrol.Data.State
{
	[Serializable]
	[global::System.Runtime.Serialization.DataContract]
	public class DailyQuest
	{
		public enum DailyQuestState
		{
			InProgress,
			Done,
			Active
		}

		[global::System.Runtime.Serialization.DataMember(IsRequired = true)] public string Name;
		[global::System.Runtime.Serialization.DataMember(IsRequired = true)] public string Description;
		[global::System.Runtime.Serialization.DataMember(IsRequired = true)] public DailyActivity ActivityType;
		[global::System.Runtime.Serialization.DataMember(IsRequired = true)] public List<CollectibleParamForDailyQuests> AddedItemsPool;
		[global::System.Runtime.Serialization.DataMember(IsRequired = true)] public List<CollectibleParamForDailyQuests> Targets;
		[global::System.Runtime.Serialization.DataMember(IsRequired = true)] public List<CollectibleParamForDailyQuests> Rewards;
		[global::System.Runtime.Serialization.DataMember(IsRequired = true)] public DailyQuestState State;
		[global::System.Runtime.Serialization.DataMember(IsRequired = true)] public int Soft;

		public DailyQuest()
		{
			// The lists start empty so AddItem can append without a null check.
			AddedItemsPool = new List<CollectibleParamForDailyQuests>();
			Targets = new List<CollectibleParamForDailyQuests>();
			Rewards = new List<CollectibleParamForDailyQuests>();
		}

		public void AddItem([NotNull] CollectibleParamForDailyQuests item, [CanBeNull] CollectibleGroup group)
		{
			// The casts compare DailyActivity and the item's inventory type by numeric value, so
			// their members must line up.
			if ((int)ActivityType != (int)item.Id.Type)
				return;


			// HasFlag requires every target bit to be set in the group. Targets A|B against a
			// group with only A fails, and a target of 0 matches any group.
			if (group != null &&
				(!Targets[0].CheckByUnlockID && group.Location.HasFlag(Targets[0].LocationTargets) ||
				 (Targets[0].CheckByUnlockID && group.UnlockID.HasFlag(Targets[0].GroupUnlockIDTargets))))
			{
				var exist = AddedItemsPool.FirstOrDefault(x => x.Id.Name == item.Id.Name);
				if (exist != null)
				{
					// A name already in the pool adds to that entry, so 2 then 3 gives 5. A pooled
					// entry is the caller's own object, so later merges change its Quantity.
					exist.Quantity += item.Quantity;
				}
				else if (item.Id.Type == InventoryType.Familiar || item.Id.Type == InventoryType.Plant)
				{
					AddedItemsPool.Add(item);
				}
			}
			else if (item.Id.Type == InventoryType.Item)
			{
				// Plain items (the bought ones a BuyItem quest counts) are added whenever the group
				// filter fails, without merging by name.
				AddedItemsPool.Add(item);
			}
		}

		public bool IsSuitable(PlayerModel playerModel)
		{
			// Passes when the quest does not filter by unlock, or when the target unlock flags
			// include every flag of the player's current map unlock.
			return !Targets[0].CheckByUnlockID ||
				   Targets[0].GroupUnlockIDTargets.HasFlag(playerModel.GetMapUnlockByLastVisitedTeleportName());
		}
	}

	/// <summary>
	/// Serializable authoring data that carries the targets, rewards and soft amount a DailyQuest
	/// holds, along with description texts and a minimum and maximum count.
	/// </summary>
	[Serializable]
	public class DailyQuestTemplate
	{
		public string Description;
		public string DescriptionForSpot;
		public int MinCount;
		public int MaxCount;
		public CollectibleParamForDailyQuests[] Targets;
		public CollectibleParamForDailyQuests[] Rewards;
		public int Soft;
	}
}

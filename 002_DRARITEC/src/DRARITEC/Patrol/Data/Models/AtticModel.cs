/*
 * Keeps the attic's slot layout in step with its upgrade level. Slots are built from the saved
 * items and the slot-count table entry for the current level. They are rebuilt when the attic
 * upgrade completes, after which LevelChanged and then UpgradeFinished fire. Storage wraps the
 * saved storage items once at injection.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Customization;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Definition.Upgrade;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.Trade;
using UnityDI;

namespace DRARITEC.Patrol.Data.Models
{
	public sealed class AtticModel : IDependent
	{
		[Dependency] public ISaveController SaveController { private get; set; }
		[Dependency] public AtticSlotCountDB AtticSlotCountDb { get; set; }

		[Dependency] public LocationUpgradesModel LocationUpgradesModel { get; set; }

		public event Action UpgradeFinished = () => { };
		public event Action LevelChanged = () => { };

		public const LocationUpgradeID AtticUpgradeId = LocationUpgradeID.UP_Attic_Attic;

		public IAtticSlots AtticSlots
		{
			get { return _atticSlots; }
		}

		public IStorage Storage
		{
			get { return _storage; }
		}

		private AtticSlots _atticSlots;
		private Storage _storage;

		public void OnInjected()
		{
			LocationUpgradesModel.LocationUpgradeComplete += FinishUpgrade;
			ReloadSlotCollection();
			_storage = new Storage(SaveController.GameState.StorageItems);
		}

		public int Level
		{
			get { return LocationUpgradesModel.GetLocationUpgradeCurrentLevel(LocationUpgradeID.UP_Attic_Attic); }
		}

		/// <summary>
		/// Only asks the upgrades model to raise the level; slots here are rebuilt only in
		/// FinishUpgrade.
		/// </summary>
		public void UpgradeToNextLevel()
		{
			LocationUpgradesModel.ForceIncreaseLocationUpgrade(LocationUpgradeID.UP_Attic_Attic);
		}

		private void FinishUpgrade(LocationUpgradeID id)
		{
			if (id != LocationUpgradeID.UP_Attic_Attic)
				return;
			ReloadSlotCollection();
			LevelChanged();
			UpgradeFinished();
		}

		private void ReloadSlotCollection()
		{
			GameState gameState = SaveController.GameState;
			// Level indexes the table directly, e.g. level 2 uses SlotCounts[2]; a new AtticSlots
			// replaces the old one, so references taken before a reload point to the previous
			// instance.
			Dictionary<DecorType, int> slotConfig = AtticSlotCountDb.SlotCounts[Level];
			_atticSlots = new AtticSlots(gameState.SlotItems, slotConfig, gameState.SlotCollectiblesSet);
		}
	}
}

/*
 * Shows the scene objects that match a location upgrade's current level. On Start it spawns a
 * child prefab from the prefabs provider, maps its interactive-object ID to a location upgrade ID,
 * applies the model's current level and then subscribes to completion events, so later upgrades
 * refresh it; OnDestroy unsubscribes. Each array entry holds the objects of one level index.
 */
namespace DRARITEC.Patrol.InteractiveObject
{
	using UnityEngine;
	using DRARITEC.Patrol.Data.Definition;
	using DRARITEC.Patrol.Data.Models;
	using DRARITEC.Patrol.System;

	public class LocationUpgrade : InteractiveObject
	{
		[SerializeField]
		private LocationUpgradeLevelObjects[] _locationUpgradeLevelObjects = null;

		/// <summary>
		/// Resolved in Start from the base class's _id; completion events for any other upgrade ID
		/// are ignored.
		/// </summary>
		private LocationUpgradeID _locationUpgradeID;

		[UnityDI.Dependency]
		public InteractiveObjectsDB InteractiveObjectsDB
		{
			private get;
			set;
		}

		[UnityDI.Dependency]
		public LocationUpgradesModel LocationUpgradesModel
		{
			private get;
			set;
		}

		[UnityDI.Dependency]
		public PrefabsProvider PrefabsProvider
		{
			private get;
			set;
		}

        protected override void Start()
        { 
			base.Start();
			Instantiate(PrefabsProvider.UnlockNPCPrefab.Value, transform, false);
			_locationUpgradeID = this.InteractiveObjectsDB.GetLocationUpgradeID(_id);
            UpdateState();
			LocationUpgradesModel.LocationUpgradeComplete += OnLocationUpgradeComplete;
        }

        protected override void OnDestroy()
        {
			base.OnDestroy();
			this.LocationUpgradesModel.LocationUpgradeComplete -= OnLocationUpgradeComplete;
        }

        private void OnLocationUpgradeComplete(LocationUpgradeID id)
        {
			if (id == this._locationUpgradeID)
			{
				UpdateState();
			}
        }

        private void UpdateState()
        {
			int newLevelIndex = this.LocationUpgradesModel.GetLocationUpgradeCurrentLevel(this._locationUpgradeID);

			this.SetGameObjectsState(newLevelIndex);
        }

		private void SetGameObjectsState(int level)
		{
			// The array needs an entry at index level: with 3 entries, level 2 passes, but level 3
			// (3 < 4) logs a warning and leaves every object as it was.
			if (this._locationUpgradeLevelObjects.Length < level + 1)
			{
				Debug.LogWarning("Location Upgrade prefab with ID=" + this._locationUpgradeID + " is broken");
				return;
			}

			// Every level is hidden first, so only the chosen level stays visible; null slots are
			// logged and skipped.
			for (int i = 0; i < this._locationUpgradeLevelObjects.Length; i++) 
			{
				foreach(GameObject go in this._locationUpgradeLevelObjects[i].GameObjects)
				{
					if (go == null)
					{
						Debug.LogError("Location Upgrade prefab with ID=" + this._locationUpgradeID + " is broken");
						continue;
					}

					go.SetActive(false);
				};
			}

			foreach(GameObject go in this._locationUpgradeLevelObjects[level].GameObjects)
			{
				if (go == null)
				{
					Debug.LogError("Location Upgrade prefab with ID=" + this._locationUpgradeID + " is broken");
					continue;
				}

				go.SetActive(true);
			};
		}
	}
}

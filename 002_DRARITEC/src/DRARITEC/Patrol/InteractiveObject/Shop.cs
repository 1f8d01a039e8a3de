/*
 * Shows the scene objects for a shop's current level and refreshes them when the shops model
 * reports an upgrade of this shop. Start maps the interactive-object ID to a shop ID, applies the
 * current level, then subscribes; OnDestroy unsubscribes.
 */
namespace DRARITEC.Patrol.InteractiveObject
{
	using UnityEngine;
	using DRARITEC.Patrol.Data.Models;
	using DRARITEC.Patrol.Data.Definition;

	public class Shop : InteractiveObject
	{
		/// <summary>
		/// FormerlySerializedAs makes data saved under the old private field name load into this
		/// public field.
		/// </summary>
		[UnityEngine.Serialization.FormerlySerializedAs("_locationUpgradeLevelObjects")]
		[SerializeField]
		public LocationUpgradeLevelObjects[] LocationUpgradeLevelObjects = null;

		private ShopID _shopID;

		[UnityDI.Dependency]
		public InteractiveObjectsDB InteractiveObjectsDB
		{
			private get;
			set;
		}
		
		[UnityDI.Dependency]
		public ShopsModel ShopsModel
		{
			private get;
			set;
		}

		protected override void Start()
		{ 
			base.Start();
			this._shopID = this.InteractiveObjectsDB.GetShopID(_id);
			UpdateState();
			this.ShopsModel.ShopUpgradeComplete += this.OnShopUpgradeComplete;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			this.ShopsModel.ShopUpgradeComplete -= this.OnShopUpgradeComplete;
		}
		
		private void OnShopUpgradeComplete(ShopID id)
		{
			if (id == this._shopID)
			{
				UpdateState();
			}
		}

		private void UpdateState()
		{
			int newLevelIndex = this.ShopsModel.GetShopLevel(this._shopID);
			
			this.SetGameObjectsState(newLevelIndex);
		}
		
		/// <summary>
		/// Hides the objects of every level, logging and skipping null slots, then shows those at
		/// index level. The level must be a valid index into the array.
		/// </summary>
		private void SetGameObjectsState(int level)
		{
			for (int i = 0; i < this.LocationUpgradeLevelObjects.Length; i++) 
			{
				foreach(GameObject go in this.LocationUpgradeLevelObjects[i].GameObjects)
				{
					if (go == null)
					{
						Debug.LogError("Location Upgrade prefab with ID=" + this._shopID + " is broken");
						continue;
					}
					
					go.SetActive(false);
				};
			}
			
			foreach(GameObject go in this.LocationUpgradeLevelObjects[level].GameObjects)
			{
				if (go == null)
				{
					Debug.LogError("Location Upgrade prefab with ID=" + this._shopID + " is broken");
					continue;
				}
				
				go.SetActive(true);
			};
		}
	}
}

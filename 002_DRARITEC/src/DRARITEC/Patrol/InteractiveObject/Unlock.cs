/*
 * Switches a scene object between its locked and unlocked looks according to the unlocks model.
 * Start spawns a child prefab from the prefabs provider, maps the interactive-object ID to an
 * unlock ID, applies the current state and then subscribes to completion events; OnDestroy
 * unsubscribes.
 */
namespace DRARITEC.Patrol.InteractiveObject
{
	using UnityEngine;
	using DRARITEC.Patrol.Data.Definition;
	using DRARITEC.Patrol.Data.Models;
	using DRARITEC.Patrol.System;

	public class Unlock : InteractiveObject
	{
		[SerializeField]
		private GameObject[] _lockedState = null;

		[SerializeField]
		private GameObject[] _unlockedState = null;

		private UnlockID _unlockID;

		[UnityDI.Dependency]
		public InteractiveObjectsDB InteractiveObjectsDB
		{
			private get;
			set;
		}

		[UnityDI.Dependency]
		public UnlocksModel UnlocksModel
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
			// Passing worldPositionStays as false keeps the prefab's local placement relative to
			// this object.
			Instantiate(PrefabsProvider.UnlockNPCPrefab.Value, transform, false);
			_unlockID = this.InteractiveObjectsDB.GetUnlockID(_id);
			UpdateState();
			UnlocksModel.UnlockComplete += OnUnlockComplete;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();
			UnlocksModel.UnlockComplete -= OnUnlockComplete;
		}

		private void OnUnlockComplete(UnlockID unlockID)
		{
			if (unlockID == this._unlockID)
			{
				UpdateState();
			}
		}

		private void UpdateState()
		{
			UnlockState newState = this.UnlocksModel.GetUnlockState(this._unlockID);

			// Only UnlockState.Complete counts as unlocked; any other state shows the locked
			// objects.
			this.SetGameObjectsState(newState == UnlockState.Complete);
		}

		/// <summary>
		/// The two groups always get opposite active states; null entries are logged and skipped.
		/// </summary>
		private void SetGameObjectsState(bool isUnlocked)
		{
			foreach(GameObject go in this._lockedState)
			{
				if (go == null)
				{
					Debug.LogError("Unlock prefab with ID=" + this._unlockID + " is broken");
					continue;
				}

				go.SetActive(!isUnlocked);
			};

			foreach(GameObject go in this._unlockedState)
			{
				if (go == null)
				{
					Debug.LogError("Unlock prefab with ID=" + this._unlockID + " is broken");
					continue;
				}

				go.SetActive(isUnlocked);
			};
		}
	}
}

/*
 * Links UI touch input to the registered player agent and turns collection requests into inventory
 * changes. Press and drag positions become a camera-relative direction, which is passed to the
 * agent only while CanMove is true and an agent is registered. The agent's movement and
 * plant-cutting events are re-raised as this class's own events. OnInjected must run after the
 * dependencies are set, because it subscribes to the input mediator and the scene manager. A
 * collected card that does not fit is parked in PermomentCollectModel while the player is asked to
 * grow the inventory.
 */
using System;
using Assets.Scripts.UI.InputPanel;
using DRARITEC.Patrol.Collectables;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.UI;
using DRARITEC.Patrol.Warning;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.Interactivity.Character
{
	public class CharacterControl : IDependent
	{
		private IPlayerAgent _playerAgent;
		[UnityDI.Dependency]
		public GameInputMediator GameUiInput
		{
			get;
			set;
		}


		private void OnPressDown(Vector2 norm)
		{
			if (!CanMove)
				return;

			if (_playerAgent == null)
				return;

			Vector2 convertedNorm = TransConvertMoveDirection(norm);
			_playerAgent.MoveDirection(convertedNorm);
			_playerAgent.Move(true);
		}

		private void OnPressUp(Vector2 norm)
		{
			if (!CanMove)
				return;

			if (_playerAgent == null)
				return;

			_playerAgent.Move(false);
		}

		private void OnDrag(Vector2 delta, Vector2 normPos)
		{
			if (!CanMove)
				return;

			if (_playerAgent == null)
				return;

			Vector2 convertedNorm = TransConvertMoveDirection(normPos);
			_playerAgent.MoveDirection(convertedNorm);
			_playerAgent.Move(true);
		}

		public event Action PlayerMoved = () => { };
		public event Action PlayerStopped = () => { };

		private void OnPlayerAgentMoved()
		{
			PlayerMoved.Invoke();
		}

		private void OnPlayerAgentStopped()
		{
			PlayerStopped.Invoke();
		}
		[UnityDI.Dependency]
		public CollectableGroupsDB CollectableGroupsDB
		{
			protected get;
			set;
		}

		[UnityDI.Dependency]
		public CollectionsModel CollectionsModel
		{
			private get;
			set;
		}

		[UnityDI.Dependency]
		public IPlayerItemsModel PlayerItemsModel
		{
			private get;
			set;
		}

		[UnityDI.Dependency]
		public AllertHelper AllertHelper
		{
			private get;
			set;
		}

		public event Action<CollectableType, string, int> CollectedCardSucccess = (type, id, stars) => { };
		public event Action CollectedCardFailed = () => { };

		[UnityDI.Dependency]
		public PermomentCollectModel PermomentCollectModel
		{
			private get;
			set;
		}

	
		[UnityDI.Dependency]
		public InventoryIncresable InventoryIncresable
		{
			get;
			set;
		}

		[UnityDI.Dependency]
		public ISceneManager SceneManager
		{
			get;
			set;
		}

		public bool HasAnyAgentregistered
		{
			get { return _playerAgent != null; }
		}

		public bool CanMove
		{
			get;
			set;
		}

		/// <summary>
		/// With no agent, reads give Vector3.zero and writes are dropped.
		/// </summary>
		public Vector3 CharWorldPosition
		{
			get
			{
				if (_playerAgent == null)
					return Vector3.zero;
				return _playerAgent.CurrentWorldPosition;
			}
			set
			{
				if (_playerAgent == null)
					return;
				_playerAgent.CurrentWorldPosition = value;
			}
		}

		/// <summary>
		/// Subscribes to the agent's events; a null agent is ignored and leaves the current one in
		/// place.
		/// </summary>
		public void Register(IPlayerAgent playerAgent)
		{
			if (playerAgent == null)
				return;

			playerAgent.Moved += OnPlayerAgentMoved;
			playerAgent.Stopped += OnPlayerAgentStopped;
			
			_playerAgent = playerAgent;
			
			_playerAgent.CutPlantProgressComplete += OnCutPlantProgressComplete;
		}

		public void Unregister(IPlayerAgent playerAgent)
		{
			if (playerAgent == null)
				return;

			playerAgent.Moved -= OnPlayerAgentMoved;
			playerAgent.Stopped -= OnPlayerAgentStopped;
			
			_playerAgent.CutPlantProgressComplete -= OnCutPlantProgressComplete;

			_playerAgent = null;
		}

		public void OnInjected()
		{
			GameUiInput.OnPressDown += OnPressDown;
			GameUiInput.OnPressUp += OnPressUp;
			GameUiInput.OnDrag += OnDrag;
			GameUiInput.OnApplicationFocus += OnApplicationFocus;

			SceneManager.OnTeleportComplete += OnAnySceneLoaded;
		}

	

		/// <summary>
		/// Regaining focus stops the character, so a release that happened while unfocused does not
		/// leave it walking.
		/// </summary>
		private void OnApplicationFocus(bool hasFocus)
		{
			if (hasFocus)
				OnPressUp(Vector2.zero);
		}

		public void OnDispose()
		{
			SceneManager.OnTeleportComplete -= OnAnySceneLoaded;

			GameUiInput.OnApplicationFocus -= OnApplicationFocus;
		}

		/// <summary>
		/// Input is a normalized screen position with (0.5, 0.5) as the centre. For example, (1,
		/// 0.5) becomes (0.5, 0), normalizes to (1, 0) and flips to (-1, 0). With camera yaw 0, sin
		/// is 0 and cos is -1, which gives (1, 0), so the right edge moves along world +x. At the
		/// exact centre the vector normalizes to zero, and so does the result.
		/// </summary>
		private Vector2 TransConvertMoveDirection(Vector2 inputVector)
		{
			float zRot = _playerAgent.CameraYRotation*Mathf.Deg2Rad;
			var sinVal = Mathf.Sin(zRot);
			var cosVal = -Mathf.Cos(zRot);

			inputVector -= new Vector2(0.5f, 0.5f);
			inputVector.Normalize();
			inputVector *= -1f;

			var rotInputVector = new Vector2(inputVector.x*cosVal - inputVector.y*sinVal, inputVector.y*cosVal + inputVector.x*sinVal);
			rotInputVector.Normalize();
			return rotInputVector;
		}

		public void SwitchMoveMode(bool stop)
		{
			// Press-up is sent before CanMove turns false, because OnPressUp returns early once
			// movement is disabled.
			if (stop)
				OnPressUp(Vector2.zero);
			CanMove = !stop;
		}

		/// <summary>
		/// The item is picked by stars - 1, so 1 star uses ItemsId[0] and 3 stars use ItemsId[2];
		/// stars must be at least 1 and within the array.
		/// </summary>
		public void CollectFamiliar(string name, int stars)
		{
			PermomentCollectModel.ClearPermomentItem();
			var data = CollectableGroupsDB.GetByID(name);
			var item = data.ItemsId[stars - 1];

			// On success the item is added, the entry is recorded in Pedia, one CameraCharge is
			// spent and success is raised.
			if (PlayerItemsModel.Inventory.CanAdd(item)) {
				PlayerItemsModel.Inventory.Add(item, 1);
				CollectionsModel.Pedia.Add(name, stars);
				PlayerItemsModel.Inventory.Remove("CameraCharge", 1);
                CollectedCardSucccess?.Invoke(CollectableType.Familiar, name, stars);
			}
			else {
				// Confirming the alert subscribes OnIncreaseFailed and asks for 8 more slots;
				// declining drops the pending item and raises failure.
				PermomentCollectModel.SetItemToPermomentModel(name, stars, CollectableType.Familiar);
				AllertHelper.ShowInventoryAllert(InventoryIncresable.GetIncreaseInventoryPrice().ToString(),
					() => {
						PlayerItemsModel.IncreaseFailed += OnIncreaseFailed;
						PlayerItemsModel.IncreaseInventoryCapacity(8, true, true);
					},
					() => {
						PermomentCollectModel.ClearPermomentItem();
						CollectedCardFailed?.Invoke();
					});
			}
		}

		/// <summary>
		/// Unsubscribes itself first, so each confirmed increase reports at most one failure.
		/// </summary>
		private void OnIncreaseFailed()
		{
			PlayerItemsModel.IncreaseFailed -= OnIncreaseFailed;
			PermomentCollectModel.ClearPermomentItem();
			CollectedCardFailed?.Invoke();
		}

		public void CollectPlant(string name, int stars)
		{
			PermomentCollectModel.ClearPermomentItem();
			var data = CollectableGroupsDB.GetByID(name);
			// Only 4 stars takes ItemsId[1]; every other value takes ItemsId[0].
			var index = stars == 4 ? 1 : 0;
			var item = data.ItemsId[index];
			if(PlayerItemsModel.Inventory.CanAdd(item))
			{
				PlayerItemsModel.Inventory.Add(item, 1);
				CollectionsModel.Pedia.Add(name, stars);
				// Same flow as CollectFamiliar, but this spends a SickleCharge.
				PlayerItemsModel.Inventory.Remove("SickleCharge", 1);
				CollectedCardSucccess?.Invoke(CollectableType.Plant, name, stars);
			}
			else {
				PermomentCollectModel.SetItemToPermomentModel(name, stars, CollectableType.Plant);
				AllertHelper.ShowInventoryAllert(InventoryIncresable.GetIncreaseInventoryPrice().ToString(),
					() => {
                        PlayerItemsModel.IncreaseFailed += OnIncreaseFailed;
                        PlayerItemsModel.IncreaseInventoryCapacity(8, true, true);
					},
					() => {
						PermomentCollectModel.ClearPermomentItem();
						CollectedCardFailed?.Invoke();
					});
			}
		}


		public void ShowCutPlantProgress()
		{
			_playerAgent.ShowCutPlantProgress();

		}

		public event Action CutPlantProgressComplete = () => { };

		/// <summary>
		/// Finishing a teleport re-enables movement, whatever SwitchMoveMode last set.
		/// </summary>
		private void OnAnySceneLoaded(Teleport teleport)
		{
			CanMove = true;
		}

		private void OnCutPlantProgressComplete()
		{
			CutPlantProgressComplete?.Invoke();
		}
	}
}

/*
 * Builds a scrolling column of delivery items followed by player storage items, wires each item
 * view's events to its handlers, and re-raises them as its own events. Initialize must be called
 * first, since it creates the lists that BuildGrid and ClearGrid use. Selecting an item clears the
 * markers on every item in both lists before the selection is passed on, and each rebuild first
 * unsubscribes from and deletes the previous items.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Helpers;
using DRARITEC.Patrol.TutorialHiglights;
using NGUI.AtlasGenerator;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	public class AcStorageView : MonoBehaviour
	{
		/// <summary>
		/// The storage item whose ItemID matches this gets a HighlightPoint for the attic frame
		/// tutorial step.
		/// </summary>
		private const string IdToHighlight = "Frame02";

		[SerializeField]
		private UIGrid _grid = null;

		[SerializeField]
		private UIScrollView _scrollView = null;

		[SerializeField]
		private Transform _content = null;

		private AtlasList _atlasList = null;

		private ProjectSettingsDB _projectSettingsDB = null;

		private GameObject _playerStorageItemPrefab = null;

		private GameObject _deliveryItemPrefab = null;

		private List<AcDeliveryItemView> _instantiatedDeliveryItems = null;

		private List<AcStorageItemView> _instantiatedStorageItems = null;

		public event global::System.Action<AcStorageItemDefinition> PlayerStorageItemSelected = delegate { };

		public event global::System.Action<AcDeliveryItemDefinition> DeliveryItemSelected = delegate { };

		public event global::System.Action<AcDeliveryItemDefinition> DeliveryItemSkipWaitingButtonClicked = delegate { };

		public event global::System.Action<AcDeliveryItemDefinition> DeliveryItemTimerFinished = delegate { };

		public void Initialize(AtlasList atlasList, ProjectSettingsDB projectSettingsDB, GameObject playerStorageItemPrefab, GameObject deliveryItemPrefab, GameObject highlightItemPrefab)
		{
			_atlasList = atlasList;
			_projectSettingsDB = projectSettingsDB;
			_playerStorageItemPrefab = playerStorageItemPrefab;
			_deliveryItemPrefab = deliveryItemPrefab;
			_instantiatedDeliveryItems = new List<AcDeliveryItemView>();
			_instantiatedStorageItems = new List<AcStorageItemView>();
		}

		public void BuildGrid(List<AcDeliveryItemDefinition> deliveryItems, List<AcStorageItemDefinition> storageItems)
		{
			ClearGrid();

			// Rows are placed downward by a shared counter: with two delivery items and cellHeight
			// 100, deliveries sit at y 0 and -100 and the first storage item continues at -200.
			var index = 0;
			foreach (var d in deliveryItems)
			{
				var instance = NGUITools.AddChild(_content.gameObject, _deliveryItemPrefab);
				instance.transform.localPosition = new Vector2(0f, _grid.cellHeight * index);
				var script = instance.GetComponent<AcDeliveryItemView>();
				// Lets dragging on the item scroll the shared view.
				instance.GetComponent<UIDragScrollView>().scrollView = _scrollView;
				script.Initialize(d, _atlasList, _projectSettingsDB);
				script.DeliveryItemSelected += OnDeliveryItemSelected;
				script.DeliveryItemTimerFinished += OnDeliveryItemTimerFinished;
				script.DeliveryItemSkipWaitingButtonClicked += OnDeliveryItemSkipWaitingButtonClicked;
				index--;
				_instantiatedDeliveryItems.Add(script);
			}

			foreach (var i in storageItems)
			{
				var o = NGUITools.AddChild(_content.gameObject, _playerStorageItemPrefab);
				o.transform.localPosition = new Vector2(0f, _grid.cellHeight * index);
				var s = o.GetComponent<AcStorageItemView>();
				o.GetComponent<UIDragScrollView>().scrollView = _scrollView;
				s.Initialize(_atlasList, i);
				s.PlayerStorageItemSelected += OnPlayerStorageItemSelected;
				index--;
				_instantiatedStorageItems.Add(s);
				if (i.ItemID == IdToHighlight)
				{
					var sceneObject = o.gameObject.AddComponent<HighlightPoint>();
					sceneObject.Name = PointName.AtticFrameInStorageTutor;
				}
			}

			// Returns the scroll view to its starting position for the new content.
			_scrollView.ResetPosition();
		}

		public void ForceSelectStorageItem(string itemID)
		{
			// Matches on ItemID; if no view matches, nothing is raised or marked.
			var item = _instantiatedStorageItems.FirstOrDefault(x => x.PlayerStorageItemData.ItemID == itemID);
			if (item != null)
			{
				// Raises the outward event directly rather than through
				// OnPlayerStorageItemSelected, so markers already shown on other items are not
				// cleared here.
				PlayerStorageItemSelected(item.PlayerStorageItemData);
				item.SetSelectionMarkerState(true);				
			}
		}

		public void ForceSelectDeliveryItem(string itemID)
		{
			var item = _instantiatedDeliveryItems.FirstOrDefault();
			if (item != null)
			{
				DeliveryItemSelected(item.DeliveryItemData);
				item.SetSelectionMarkerState(true);
			}
		}

		private void ClearGrid()
		{
			// Handlers are removed before the lists are emptied so the old views, once deleted,
			// hold no references back to this object.
			foreach (var i in _instantiatedDeliveryItems)
			{
				i.DeliveryItemSelected -= OnDeliveryItemSelected;
				i.DeliveryItemSkipWaitingButtonClicked -= OnDeliveryItemSkipWaitingButtonClicked;
				i.DeliveryItemTimerFinished -= OnDeliveryItemTimerFinished;
			}
			_instantiatedDeliveryItems.Clear();

			foreach (var i in _instantiatedStorageItems)
			{
				i.PlayerStorageItemSelected -= OnPlayerStorageItemSelected;
			}
			_instantiatedStorageItems.Clear();
			_content.DeleteChildrenSoftly();
		}

		/// <summary>
		/// Clears the selection marker on every item in both lists, delivery and storage alike,
		/// before forwarding the selection.
		/// </summary>
		private void OnPlayerStorageItemSelected(AcStorageItemDefinition customizationItem)
		{
			foreach (var i in _instantiatedDeliveryItems)
			{
				i.SetSelectionMarkerState(false);
			}
			foreach (var i in _instantiatedStorageItems)
			{
				i.SetSelectionMarkerState(false);
			}
			PlayerStorageItemSelected(customizationItem);
		}

		/// <summary>
		/// Same marker reset as OnPlayerStorageItemSelected, so choosing a delivery item also
		/// deselects storage items.
		/// </summary>
		private void OnDeliveryItemSelected(AcDeliveryItemDefinition data)
		{
			foreach (var i in _instantiatedDeliveryItems)
			{
				i.SetSelectionMarkerState(false);
			}
			foreach (var i in _instantiatedStorageItems)
			{
				i.SetSelectionMarkerState(false);
			}
			DeliveryItemSelected(data);
		}

		/// <summary>
		/// Forwards unchanged; the delivery view decides when its timer has finished.
		/// </summary>
		private void OnDeliveryItemTimerFinished(AcDeliveryItemDefinition data)
		{
			DeliveryItemTimerFinished(data);
		}

		private void OnDeliveryItemSkipWaitingButtonClicked(AcDeliveryItemDefinition data)
		{
			DeliveryItemSkipWaitingButtonClicked(data);
		}
	}
}

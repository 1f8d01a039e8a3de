/*
 * Coordinates the encyclopedia screen. It marks the clicked bookmark as selected and all others as
 * unselected. It forwards bookmark, close and collectable clicks outward as its own events. It
 * also shows or hides a collectables tab that builds its grid from either item data or sprite
 * names. Initialize hands that tab its atlas and templates and links bookmark visibility to the
 * AtticCustomization GUI control state.
 */
using System;
using NGUI.AtlasGenerator;
using UnityEngine;
using System.Collections.Generic;

namespace DRARITEC.Patrol.UI
{
	public class EncyclopediaMainView : MonoBehaviour
	{
		public event Action<EncyclopediaBookmarkID> BookmarkClicked = x => { };
		public event Action CloseButtonClicked = () => { };
		public event Action<string> CollectableClicked = x => { };

		[SerializeField] private UIButton _closeButton;
		[SerializeField] private EncyclopediaBookmarkView[] _bookmarkViews;
		[SerializeField] private EncyclopediaCollectablesTabView _collectablesTabView;

		public void Initialize(AtlasList atlasList, GameObject familiarItem, GameObject spriteItem, GuiControlsManager guiControlsManager)
		{
			_collectablesTabView.Initialize(atlasList, familiarItem, spriteItem);
			_collectablesTabView.CollectableClicked += OnCollectableClicked;

			guiControlsManager.StateUpdated += OnGuiStateUpdate;
			// Applies the current state right away, so the bookmarks are correct before the first
			// StateUpdated arrives.
			OnGuiStateUpdate(GuiControlID.AtticCustomization, guiControlsManager.GetGuiControlState(GuiControlID.AtticCustomization));
		}

		/// <summary>
		/// Familiars is the default selection; every other bookmark is set to unselected.
		/// </summary>
		public void ResetBookmarksToDefault()
		{
			foreach (var bookmarkView in _bookmarkViews)
			{
				bookmarkView.SetBookmarkState(bookmarkView.BookmarkID == EncyclopediaBookmarkID.Familiars);
			}
		}

		public void ShowCollectablesTab(List<EncyclopediaCollectableItemData> data, bool isPlant)
		{
			_collectablesTabView.gameObject.SetActive(true);
			_collectablesTabView.BuildGrid(data, isPlant);
		}

		public void ShowSprites(string[] names)
		{
			_collectablesTabView.gameObject.SetActive(true);
			_collectablesTabView.BuildGrid(names);
		}

		public void HideCollectablesTab()
		{
			_collectablesTabView.gameObject.SetActive(false);
		}

		private void Start()
		{
			_closeButton.onClick.Add(new EventDelegate(() => CloseButtonClicked()));

			foreach (var bookmarkView in _bookmarkViews)
			{
				bookmarkView.BookmarkClicked += OnBookmarkClicked;
			}
		}

		private void OnDestroy()
		{
			_closeButton.onClick.Clear();

			foreach (var bookmarkView in _bookmarkViews)
			{
				bookmarkView.BookmarkClicked -= OnBookmarkClicked;
			}
		}
		
		/// <summary>
		/// Visuals are updated before the event is raised, so listeners already see the new
		/// selection.
		/// </summary>
		private void OnBookmarkClicked(EncyclopediaBookmarkID bookmarkID)
		{
			foreach (var bookmarkView in _bookmarkViews)
			{
				bookmarkView.SetBookmarkState(bookmarkView.BookmarkID == bookmarkID);
			}
			BookmarkClicked(bookmarkID);
		}

		private void OnCollectableClicked(string collectableGroupID)
		{
			CollectableClicked(collectableGroupID);
		}

		private void OnGuiStateUpdate(GuiControlID guiControlId, bool val)
		{
			// Only AtticCustomization changes matter here. It shows or hides the bookmarks at
			// indices 2 and 3, so the array needs at least four entries.
			if (guiControlId == GuiControlID.AtticCustomization)
			{
				_bookmarkViews[2].gameObject.SetActive(val);
				_bookmarkViews[3].gameObject.SetActive(val);
			}
		}
	}
}

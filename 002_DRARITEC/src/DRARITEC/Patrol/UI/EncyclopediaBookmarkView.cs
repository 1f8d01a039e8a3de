/*
 * Represents one encyclopedia tab. Pressing its button raises BookmarkClicked with the serialized
 * bookmark ID, and SetBookmarkState switches between showing the button and showing the disabled
 * graphic.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	public class EncyclopediaBookmarkView : MonoBehaviour
	{
		public event Action<EncyclopediaBookmarkID> BookmarkClicked = x => { };

		[SerializeField] private EncyclopediaBookmarkID _bookmarkID;
		[SerializeField] private UIButton _enableTabButton;
		[SerializeField] private GameObject _disabledTab;

		public EncyclopediaBookmarkID BookmarkID
		{
			get
			{
				return _bookmarkID;
			}
		}

		/// <summary>
		/// Active means selected: the button is hidden and the disabled graphic is shown, so a
		/// selected tab cannot be clicked again.
		/// </summary>
		public void SetBookmarkState(bool isActive)
		{
			_enableTabButton.gameObject.SetActive(!isActive);
			_disabledTab.gameObject.SetActive(isActive);
		}

		private void Start()
		{
			_enableTabButton.onClick.Add(new EventDelegate(() => BookmarkClicked(_bookmarkID)));
		}

		private void OnDestroy()
		{
			_enableTabButton.onClick.Clear();
		}
	}
}

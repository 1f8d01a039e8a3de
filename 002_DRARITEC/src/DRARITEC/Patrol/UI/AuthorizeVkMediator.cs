/*
 * Builds the VK authorization panel from a prefab under the given UI root, shows or hides it, and
 * turns the view's join and close clicks into its own events after hiding the panel. Initialize
 * must run before Show or Hide, since both use the view it creates.
 */
using System;
using DRARITEC.Patrol.System;
using NGUI.AtlasGenerator;
using UnityDI;

namespace DRARITEC.Patrol.UI
{
	public class AuthorizeVkMediator : IGuiPanel
	{
		public event Action JoinClicked;
		public event Action CloseClicked;

		[Dependency]
		public PrefabsProvider PrefabsProvider { private get; set; }

		private AuthorizeVkView _view;

		public GuiPanelID GuiPanelId
		{
			get { return GuiPanelID.AuthorizeVk; }
		}

		public void Initialize(UnityEngine.Transform uiRoot)
		{
			UnityEngine.Debug.Log("AuthorizeVK: initialized");
			_view = uiRoot.gameObject.AddChild(PrefabsProvider.AuthorizeVk.Value).GetComponent<AuthorizeVkView>();
			_view.CloseButtonClicked += OnCloseButtonClicked;
			_view.JoinButtonClicked += OnJoinButtonClicked;
		}

		public void Show()
		{
			_view.gameObject.SetActive(true);
		}

		public void Hide()
		{
			_view.gameObject.SetActive(false);
		}

		private void OnJoinButtonClicked()
		{
			Hide();
			Notify(JoinClicked);
		}

		private void OnCloseButtonClicked()
		{
			Hide();
			Notify(CloseClicked);
		}

		/// <summary>
		/// Its events have no default handler, so a null check is needed before raising one.
		/// </summary>
		private void Notify(Action evt)
		{
			if (evt != null)
			{
				evt();
			}
		}
	}
}

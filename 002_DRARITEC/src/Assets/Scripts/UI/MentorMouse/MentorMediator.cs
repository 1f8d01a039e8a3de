/*
 * Wraps a mentor alert window as a GUI panel. Initialize spawns the window prefab under the given
 * UI root and subscribes to its OK button, and after that ShowAlert, Hide and HideView pass
 * through to the spawned view. Pressing OK hides the window and then raises OnAlertClosed.
 */
using System;
using DRARITEC.Patrol.System;
using UnityDI;
using UnityEngine;

namespace Assets.Scripts.UI.MentorMouse
{
	public class MentorMediator : IDependent, DRARITEC.Patrol.UI.IGuiPanel
	{
		private MentorView _mView;

		[Dependency]
		public PrefabsProvider PrefabsProvider { get; set; }

		public event Action OnAlertClosed = () => { };

		public void OnInjected()
		{
		}

		public void OnDispose()
		{
			// Initialize must run before this, because _mView is only assigned there.
			this._mView.OnOkPressed -= OnClickClosed;
		}

		public void Initialize(Transform uiRoot)
		{
			var cntrl = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.MentorUiWindow.Value);
			this._mView = cntrl.GetComponent<MentorView>();
			this._mView.OnOkPressed += OnClickClosed;
		}

		public DRARITEC.Patrol.UI.GuiPanelID GuiPanelId
		{
			get { return DRARITEC.Patrol.UI.GuiPanelID.MentorView; }
		}

		public void Show()
		{
		}

		public void Hide()
		{
			this._mView.HideView();
		}

		public void ShowAlert(string message)
		{
			this._mView.ShowAlert(message);
		}

		public void HideView()
		{
			this._mView.HideView();
		}

		void OnClickClosed()
		{
			this._mView.HideView();
			OnAlertClosed();
		}
	}
}

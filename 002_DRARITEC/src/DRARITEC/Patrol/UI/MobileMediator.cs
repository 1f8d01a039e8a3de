/*
 * Creates the mobile view under the UI root and keeps it in sync. Nature markers are set from the
 * light cycle and weather at startup and again on each change. Control states are pushed for every
 * GuiControlID at startup and then on each StateUpdated event. The close button hides the view and
 * raises OnHideWindow; the bank button shows BankMediator.
 */
using System;

using DRARITEC.Patrol.Nature;
using DRARITEC.Patrol.System;
using UnityDI;

using UnityEngine;

using Object = UnityEngine.Object;

namespace DRARITEC.Patrol.UI
{
	public class MobileMediator : IGuiPanel
	{
		private MobileView _mobileView;

		private Action _onHideWindow = () => {};

		public event Action OnHideWindow
		{
			add { _onHideWindow += value; }
			remove { _onHideWindow -= value; }
		}

		public GuiPanelID GuiPanelId
		{
			get { return GuiPanelID.Mobile; }
		}

		[Dependency]
		public PrefabsProvider PrefabsProvider { private get; set; }
		[Dependency]
		public NatureController NatureController { private get; set; }
		[Dependency]
		public GuiControlsManager GuiControlsManager { private get; set; }
		[Dependency]
		public BankMediator BankMediator { get; private set; }

		/// <summary>
		/// Uses activeInHierarchy, so this is also false when a parent object is inactive.
		/// </summary>
		public bool IsWindowActive
		{
			get { return _mobileView.gameObject.activeInHierarchy; }
		}

		public void Show()
		{
			_mobileView.gameObject.SetActive(true);
		}
		
		public void Hide()
		{
			_mobileView.gameObject.SetActive(false);
			// Raised on every Hide call, not only when the close button is clicked.
			_onHideWindow();
		} 

		public void Initialize(Transform uiRoot)
		{
			_mobileView = NGUITools.AddChild(uiRoot.gameObject, PrefabsProvider.Mobile.Value).GetComponent<MobileView>();
			_mobileView.CloseButtonClicked += Hide;
			GuiControlsManager.StateUpdated += OnStateUpdated;
			_mobileView.UpdateNatureMarkers(NatureController.LightCycle, NatureController.Weather);
			_mobileView.OpenBankClick += OpenBank;
			// Sends every control's current state once, so the view matches the manager before any
			// StateUpdated event arrives.
			foreach (GuiControlID guiControlID in Enum.GetValues(typeof (GuiControlID)))
			{
				OnStateUpdated(guiControlID, GuiControlsManager.GetGuiControlState(guiControlID));
			}
			// These handlers are anonymous lambdas, so they can't be removed later with -=.
			NatureController.OnLightCycleChanged += () => { _mobileView.UpdateNatureMarkers(NatureController.LightCycle, NatureController.Weather); };
			NatureController.OnWeatherChanged += () => { _mobileView.UpdateNatureMarkers(NatureController.LightCycle, NatureController.Weather); };
		}

		private void OnStateUpdated(GuiControlID guiControlID, bool state)
		{
			_mobileView.UpdateControlState(guiControlID, state);
		}

		private void OpenBank()
		{
			BankMediator.Show();
		}
	}
}

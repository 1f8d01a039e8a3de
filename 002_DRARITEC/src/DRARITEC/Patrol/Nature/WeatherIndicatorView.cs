/*
 * Shows weather and day-or-night icons from NatureController, and hides the whole indicator
 * depending on the scene and the inventory-button state. Initialize wires four events and then
 * applies both updates once, so the view is correct before any event fires.
 */
using UnityDI;
using UnityEngine;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using DRARITEC.Patrol.UI;

namespace DRARITEC.Patrol.Nature
{
	public class WeatherIndicatorView : UnityDI.SceneObjectBinding.SceneObject, IInitializable
	{
		public GameObject Sun;
		public GameObject Rain;

		public GameObject Day;
		public GameObject Night;

		[Dependency]
		public NatureController NatureController { get; set; }

		[Dependency]
		public ISceneManager SceneManager { get; set; }


		[Dependency]
		public GuiControlsManager GuiControlsManager { get; set; }

		public void Initialize()
		{
			NatureController.OnWeatherChanged += UpdateIndicator;
			NatureController.OnLightCycleChanged += UpdateIndicator;
			SceneManager.OnTeleportComplete += SetActivePanel;
			GuiControlsManager.StateUpdated += UpdateVisible;
			SetActivePanel(SceneManager.CurrentScene);
			UpdateIndicator();
		}

		void UpdateIndicator()
		{
			// Sun and Rain each follow one Weather value, so any other value hides both.
			Sun.SetActive(NatureController.Weather == Weather.Clear);
			Rain.SetActive(NatureController.Weather == Weather.Rain);
			Day.SetActive(NatureController.LightCycle == LightCycle.Morning ||
				NatureController.LightCycle == LightCycle.Afternoon);
			Night.SetActive(NatureController.LightCycle == LightCycle.Night || 
				NatureController.LightCycle == LightCycle.Evening);
		}

		void UpdateVisible(GuiControlID guiControlId, bool val)
		{
			if (guiControlId == GuiControlID.InventoryButton)
			{
				SetActivePanel(SceneManager.CurrentScene);
			}
		}

		/// <summary>
		/// Runs on teleport, on inventory-button changes and once at start. The handlers stay
		/// subscribed while this object is inactive, which is what lets them turn it back on.
		/// </summary>
		private void SetActivePanel(Teleport teleport)
		{
			// A disabled inventory button hides the indicator in every scene, before the scene is
			// checked.
			if (!GuiControlsManager.GetGuiControlState(GuiControlID.InventoryButton))
			{
				gameObject.SetActive(false);
				return;
			}
			
			switch (teleport)
			{
				case Teleport.TELEPORT_ATTIC:
					gameObject.SetActive(false);
					break;

				case Teleport.TELEPORT_BUSSTOP:
					gameObject.SetActive(false);
					break;

				default:
					gameObject.SetActive(true);
					break;
			}

		}
	}
}

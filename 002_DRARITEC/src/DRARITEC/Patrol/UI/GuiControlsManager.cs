/*
 * Keeps on/off flags for GUI controls in the dictionary taken from the saved game state once
 * injection completes, so every change is made in that shared dictionary. OnInjected must run
 * before any read or write. Reads and writes both insert false for an unknown ID first, and each
 * write raises StateUpdated with the new value.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Data.State;
using UnityDI;

namespace DRARITEC.Patrol.UI {
	public class GuiControlsManager : IDependent {

		private Dictionary<GuiControlID, bool> _guiControlsState;

		public event Action<GuiControlID, bool> StateUpdated = (x, y) => { };

		[Dependency]
		public ISaveController SaveController {
			private get; set;
		}

		/// <summary>
		/// Turns on every GuiControlID value, raising StateUpdated once per value.
		/// </summary>
		public void DEBUG_ShowAll() {
			foreach (var item in Enum.GetValues(typeof(GuiControlID))) {
				SetGuiControlState((GuiControlID)item, true);
			}
		}
		
		public bool GetGuiControlState(GuiControlID guiControlID) {
			if (!_guiControlsState.ContainsKey(guiControlID)) {
				_guiControlsState.Add(guiControlID, false);
			}
			return _guiControlsState[guiControlID];
		}

		public void SetGuiControlState(GuiControlID guiControlID, bool state) {
			if (!_guiControlsState.ContainsKey(guiControlID)) {
				_guiControlsState.Add(guiControlID, false);
			}
			_guiControlsState[guiControlID] = state;
			StateUpdated(guiControlID, state);
		}

		public void OnInjected() {
			_guiControlsState = SaveController.GameState.GuiControlsState;
		}
	}
}

/*
 * Draws one unlock on the old map. It hides the unlock's cover when opened, shows how many of its
 * upgrades are complete, and updates each upgrade's indicator with its level. Upgrades without a
 * matching indicator are gathered into a single warning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.QuestScenarios;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	[Obsolete]
	public class UnlockMapView : MonoBehaviour
	{
		public UnlockID unlockId;

		[SerializeField] private GameObject hideObject;
		[SerializeField] private ProgressLocalMapIndicator[] UpgradeIndicators;
		[SerializeField] private ProgressLocalMapIndicator UnlockIndicator;

		public void SetData(bool opened, LocationUpgradesState[] upgradeStates, DateTime currentTime, Dictionary<LocationUpgradesState, LocationUpgradeLevelDefinition[]> duration)
		{
			var sb = new StringBuilder();
			if (this.hideObject != null)
				this.hideObject.SetActive(!opened);

			if (this.UnlockIndicator != null)
			{
				// With 4 upgrades and 1 complete, the indicator reads 1 and fills to 0.25.
				this.UnlockIndicator.SetData(upgradeStates.Length, upgradeStates.Sum(x => x.LocationUpgradeState == LocationUpgradeState.Complete ? 1 : 0), false);
				this.UnlockIndicator.gameObject.SetActive(opened);
			}

			foreach (var state in upgradeStates)
			{
				// The first indicator with a matching ID is used.
				var upIndicator = this.UpgradeIndicators.FirstOrDefault(x => x.LocationUpgradeID == state.ID);

				if (upIndicator == null)
				{
					sb.Append("UpgradeIndicators with id ");
					sb.Append(state.ID);
					sb.Append(" is not exists in ");
					sb.Append(unlockId);
					continue;
				}

				upIndicator.SetData(state.MaxLevel, state.Level, false);

				// In-progress upgrades also show a timer, using the duration of the next level,
				// looked up at Level + 1.
				if (state.LocationUpgradeState == LocationUpgradeState.InProgress)
					upIndicator.GetComponent<ProgressLocationMapIndicatorInProgress>().SetData(state.CompleteDateTime, currentTime,
						duration[state][state.Level + 1].TimeInMins);
			}
			if (sb.Length > 0)
			{
				Debug.LogWarning(sb.ToString());
			}
		}
	}
}

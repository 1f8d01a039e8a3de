/*
 * Fills the zoomed map for one location from a data package. It sets whether the quest marker
 * shows, binds a teleport button to the package's callback, shows a count of complete unlocks, and
 * passes each child unlock view its own upgrades.
 */
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	[global::System.Obsolete]
	public class ZoomedMapView : MonoBehaviour
	{
		public UnlockID UnlockId;
		[SerializeField] public UnlockMapView[] UnlockMapViews;
		[SerializeField] private UILabel UnlockText;
		[SerializeField] private UIButton _teleportButton;
		[SerializeField] private GameObject _questButton;

		public void SetData(MainMapDataPackage data)
		{
			_questButton.SetActive(data.QuestMarkerInThisLocation);
			// Replaces the click handlers on every call, so only the latest package's teleport is
			// called.
			_teleportButton.onClick = new global::System.Collections.Generic.List<EventDelegate>
			{
				new EventDelegate(() => data.TeleportButton())
			};
			UnlockText.text = data.Unlocks.Sum(x => x.UnlockState == UnlockState.Complete ? 1 : 0) + "/" + data.Unlocks.Length;
			foreach (var mapView in UnlockMapViews)
			{
				// Unlock views with no matching state are logged and skipped.
				var state = data.Unlocks.FirstOrDefault(x => x.ID == mapView.unlockId);
				if (state == null)
				{
					Debug.LogError("Unlock " + mapView.unlockId + " has not been found");
					continue;
				}

				mapView.SetData(state.UnlockState == UnlockState.Complete, data.Upgrades.Where(x => x.UnlockId == mapView.unlockId).ToArray(),
					data.CurrentTime, data.Duration);
			}
		}

		public void SetActiveFalse()
		{
			this.gameObject.SetActive(false);
		}
	}
}

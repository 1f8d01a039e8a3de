/*
 * An NGUI button that, when clicked, reports its configured teleport destination and spawn point
 * name through OnButtonClick.
 */
using System.Collections.Generic;
using DRARITEC.Patrol.QuestScenarios.Actions;
using UnityEngine;

namespace DRARITEC.Patrol.UI.Map
{
	public class TeleportUIButton : UIButton
	{
		public Teleport _teleportDestination;
		[SerializeField] private string _spawnName = "StartPoint";

		public event global::System.Action<Teleport, string> OnButtonClick = (teleport, spawnName) => {};

		private void Awake()
		{
			List<EventDelegate> b = new List<EventDelegate>();
			b.Add(new EventDelegate(delegate() { OnButtonClick(this._teleportDestination, _spawnName); }));
			// Replaces any click handlers already set on the button with this single delegate.
			onClick = b;
		}
	}
}

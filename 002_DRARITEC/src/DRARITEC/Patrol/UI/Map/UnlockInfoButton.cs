/*
 * An NGUI button that raises OnButtonClick with its assigned unlock ID. Awake replaces any click
 * handlers set in the inspector with that single delegate.
 */
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Definition;

namespace DRARITEC.Patrol.UI.Map
{
	public class UnlockInfoButton : UIButton
	{
		public UnlockID UnlockAssociation;

		public event global::System.Action<UnlockID> OnButtonClick = (id) => {};

		private void Awake()
		{
			List<EventDelegate> b = new List<EventDelegate>();
			b.Add(new EventDelegate(delegate() { OnButtonClick(this.UnlockAssociation); }));
			onClick = b;
		}
	}
}

/*
 * An Inspector entry that maps a panel ID to the prefab GuiRoot instantiates for it.
 */
namespace DRARITEC.Patrol.UI
{
	using global::System;
	using UnityEngine;
    
	[Serializable]
	public class GuiPanelDefinition
	{
		public GuiPanelID GuiPanelId;
		public GameObject Prefab;
	}
}

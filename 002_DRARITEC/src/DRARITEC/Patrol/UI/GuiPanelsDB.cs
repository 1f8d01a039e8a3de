/*
 * A ScriptableObject asset holding the panel definitions that GuiRoot turns into live panels
 * during Initialize.
 */
namespace DRARITEC.Patrol.UI
{
	using global::System;
	using UnityEngine;
	using UnityEngine.Serialization;

	[CreateAssetMenu(menuName = "DB/GuiPanelsDB")]
	public class GuiPanelsDB : ScriptableObject
	{
		/// <summary>
		/// Keeps data saved under the old field name loading into this field.
		/// </summary>
		[FormerlySerializedAs("GuiPanelDefinition")]
		[SerializeField]
		private GuiPanelDefinition[] _guiPanelDefinitions;

		public GuiPanelDefinition[] GuiPanelDefinitions
		{
			get
			{
				return _guiPanelDefinitions;
			}
		}
	}
}

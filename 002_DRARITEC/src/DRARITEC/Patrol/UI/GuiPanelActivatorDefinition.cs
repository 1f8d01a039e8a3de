/*
 * An Inspector pair linking one button to the panel ID it asks GuiRoot to show. GuiPanel skips
 * pairs whose button is unset.
 */
namespace DRARITEC.Patrol.UI
{
	using global::System;
	using UnityEngine;

	[Serializable]
	public class GuiPanelActivatorDefinition
	{
		[SerializeField]
		private GuiPanelID _guiPanelId;
		[SerializeField]
		private UIButton _uiButton;

		public GuiPanelID GuiPanelId
		{
			get
			{
				return _guiPanelId;
			}
		}

		public UIButton UiButton
		{
			get
			{
				return _uiButton;
			}
		}
	}
}

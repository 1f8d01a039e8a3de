/*
 * Colors a quest row by status. Cooldown greys the panel, the NPC frame and the mark front.
 * Completed uses pink and yellow across the panel, the frame, the mark and the about sprites.
 * Other statuses leave every color as it is. The mark check runs after the switch, so a marked
 * quest always ends with a yellow mark front, even when it is on cooldown.
 */
using DRARITEC.Patrol.Data.State;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	public class QuestViewColoration : SceneObject
	{
		[SerializeField]
		private Color _greyColor;

		[SerializeField]
		private Color _pinkColor;

		[SerializeField]
		private Color _yellowColor;

		[SerializeField]
		private UISprite _panelColor;

		[SerializeField]
		private UISprite _npcFrame;

		[SerializeField]
		private UISprite _mark;

		[SerializeField]
		private UISprite _markFront;

		[SerializeField]
		private UISprite _about;

		[SerializeField]
		private UISprite _aboutArrow;

		public void PaintItem(IQuest quest)
		{
			switch (quest.QuestStatus)
			{
				case QuestStatus.Cooldown:
					_panelColor.color = _greyColor;
					_npcFrame.color = _greyColor;
					_markFront.color = _greyColor;
					break;
				case QuestStatus.Completed:
					_panelColor.color = _pinkColor;
					_npcFrame.color = _pinkColor;
					_mark.color = _yellowColor;
					_markFront.color = _pinkColor;
					_aboutArrow.color = _pinkColor;
					_about.color = _yellowColor;
					break;
				default:
					break;
			}
			if (quest.Mark)
			{
				_markFront.color = _yellowColor;
			}
		}
	}
}

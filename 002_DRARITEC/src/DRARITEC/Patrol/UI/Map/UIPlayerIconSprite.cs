/*
 * Links the player's map icon sprite to a teleport location.
 */
using DRARITEC.Patrol.QuestScenarios.Actions;
using UnityEngine;

namespace DRARITEC.Patrol.UI.Map
{
	public class UIPlayerIconSprite : MonoBehaviour
	{
		public Teleport LocationAssociation;
		public UISprite _playerSprite;
	}
}

/*
 * Links a collectable icon sprite on the map to a teleport location.
 */
using DRARITEC.Patrol.QuestScenarios.Actions;
using UnityEngine;

namespace DRARITEC.Patrol.UI.Map
{
	public class UICollectableIconSprite : MonoBehaviour
	{
		public Teleport LocationAssociation;
		public UISprite CollectableSprite;
	}
}

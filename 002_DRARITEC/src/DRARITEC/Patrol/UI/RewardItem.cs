/*
 * Holds references to a reward's icon sprite, name label and count label.
 */
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
	[global::System.Serializable]
	public class RewardItem : MonoBehaviour
	{
		public UISprite Icon;
		public UILabel Name;
		public UILabel Count;
	}
}

/*
 * Icon and count widgets of one bonus entry, filled by other code.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    [Serializable]
	public class BonusItem : MonoBehaviour
	{
		public UISprite Icon;
		public UILabel Count;
	}
}

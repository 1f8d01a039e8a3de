/*
 * Serializable list of the scene objects shown for one upgrade level.
 */
namespace DRARITEC.Patrol.InteractiveObject
{
	using UnityEngine;

	[global::System.Serializable]
	public class LocationUpgradeLevelObjects
	{
		public GameObject[] GameObjects;
	}
}

/*
 * Plain data for one unlock: its name, completion flags per collectible group and per upgrade, and
 * whether it is enabled.
 */
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Definition;

namespace DRARITEC.Patrol.UI.Map
{
	public class UnlockInfo
	{
		public string UnlockName;
		public Dictionary<CollectibleGroup, bool> UnlockObjects;
		public Dictionary<LocationUpgradeDefinition, bool> Upgrades;
		public bool IsEnabled;
	}
}

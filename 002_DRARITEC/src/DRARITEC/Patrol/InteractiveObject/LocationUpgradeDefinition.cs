/*
 * Serializable definition linking an interactive object to a location upgrade ID.
 */
namespace DRARITEC.Patrol.InteractiveObject
{
	using DRARITEC.Patrol.Data.Definition;

	[global::System.Serializable]
	public class LocationUpgradeDefinition : InteractiveObjectDefenitionBase
	{
		public LocationUpgradeID LocationUpgradeID;
	}
}

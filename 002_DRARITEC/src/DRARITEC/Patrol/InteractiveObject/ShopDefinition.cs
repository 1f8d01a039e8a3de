/*
 * Serializable definition linking an interactive object to a shop ID.
 */
namespace DRARITEC.Patrol.InteractiveObject
{
	using DRARITEC.Patrol.Data.Definition;

	[global::System.Serializable]
	public class ShopDefinition : InteractiveObjectDefenitionBase
	{
		public ShopID ShopID;
	}
}

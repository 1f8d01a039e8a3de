/*
 * Serializable definition linking an interactive object to a string 2D shop ID.
 */
namespace DRARITEC.Patrol.InteractiveObject
{
	[global::System.Serializable]
	public class Shop2DDefinition : InteractiveObjectDefenitionBase
	{
		public string Shop2DID;
	}
}

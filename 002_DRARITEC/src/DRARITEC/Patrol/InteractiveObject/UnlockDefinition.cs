/*
 * Serializable definition linking an interactive object to an unlock ID.
 */
namespace DRARITEC.Patrol.InteractiveObject
{
	using DRARITEC.Patrol.Data.Definition;

	[global::System.Serializable]
	public class UnlockDefinition : InteractiveObjectDefenitionBase
	{
		public UnlockID UnlockID;
	}
}

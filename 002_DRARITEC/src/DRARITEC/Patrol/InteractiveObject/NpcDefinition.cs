/*
 * Serializable NPC definition with no fields beyond the shared base.
 */
namespace DRARITEC.Patrol.InteractiveObject
{
	[global::System.Serializable]
	public class NpcDefinition : InteractiveObjectDefenitionBase
	{

	}
}

/*
 * Two charge kinds: Camera is 0, Sickle is 1.
 */
namespace DRARITEC.Patrol.UI
{
	public enum ChargeType
	{
		Camera,
		Sickle,
	}
}

/*
 * Selects the Unity update loop to use: Update, LateUpdate or FixedUpdate.
 */
namespace FluffyUnderware.Curvy
{
	public enum CurvyUpdateMethod
	{
		Update=0,
		LateUpdate=1,
		FixedUpdate=2
	}
}

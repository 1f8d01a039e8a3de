/*
 * Aspect mode: Off is 0, ScaleU is 1, ScaleV is 2.
 */
namespace FluffyUnderware.Curvy.Generator
{
	public enum CGKeepAspectMode
	{
		Off=0,
		ScaleU=1,
		ScaleV=2
	}
}

/*
 * Coordinate space choice: World is 0, Self 1, WorldSpline 2.
 */
namespace FluffyUnderware.Curvy.Utils
{

	public enum CurvySerializationSpace
	{
		World=0,
		Self=1,
		WorldSpline=2
	}

}

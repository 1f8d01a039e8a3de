/*
 * Three axis planes with explicit values: XY is 0, XZ 1, YZ 2.
 */
namespace FluffyUnderware.Curvy
{
	public enum CurvyPlane
	{
		XY=0,
		XZ=1,
		YZ=2
	}
}

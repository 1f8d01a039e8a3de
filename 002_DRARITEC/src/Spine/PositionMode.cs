/*
 * Path position mode: Fixed is 0, Percent is 1.
 */
namespace Spine
{
	public enum PositionMode
	{
		Fixed, Percent
	}
}

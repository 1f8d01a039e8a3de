/*
 * Path spacing modes: Length is 0, Fixed 1, Percent 2.
 */
namespace Spine
{
	public enum SpacingMode
	{
		Length, Fixed, Percent
	}
}

/*
 * Range equals Min and Max combined numerically (1 | 2 = 3), though the enum is not marked Flags.
 */
namespace FluffyUnderware.DevTools
{
	public enum DTValueClamping
	{
		None=0,
		Min=1,
		Max=2,
		Range=3
	}
}

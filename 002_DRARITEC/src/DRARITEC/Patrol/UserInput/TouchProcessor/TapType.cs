/*
 * Tap kinds: Tap is 0, LongTap is 1.
 */
namespace DRARITEC.Patrol.UserInput.TouchProcessor
{
    public enum TapType
    {
        Tap,
        LongTap,
    }
}

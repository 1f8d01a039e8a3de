/*
 * Count change states: Increment is 0, Decrement 1, Empty 2, Max 3.
 */
namespace UniRx
{
    public enum CountChangedStatus
    {
        Increment,
        Decrement,
        Empty,
        Max
    }
}

/*
 * TimeOut is -1 and 0 has no name, so default(PhotoProgressResult) matches no member.
 */
namespace DRARITEC.Patrol.UI
{
    public enum PhotoProgressResult
    {
        TimeOut = -1,
        Red = 1,
        Yellow = 2, 
        Green = 3,
    }
}

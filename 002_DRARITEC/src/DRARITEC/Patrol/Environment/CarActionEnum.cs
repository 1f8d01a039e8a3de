/*
 * Car actions: run, speed up, slow down or stop, numbered 0 to 3.
 */
namespace DRARITEC.Patrol.Environment
{
    public enum CarActionEnum
    {
        Run,
        IncreaseSpeed,
        DecreaseSpeed,
        Stop
    }
}

/*
 * Traffic light colors, numbered 0 to 2 from Red to Green.
 */
namespace DRARITEC.Patrol.Environment
{
    public enum TrafficColor
    {
        Red,
        Yellow,
        Green,
    }
}

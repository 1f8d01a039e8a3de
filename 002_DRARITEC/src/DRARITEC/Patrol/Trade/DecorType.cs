/*
 * Two decor kinds: Frame is 0, Vase is 1.
 */
namespace DRARITEC.Patrol.Trade
{
    public enum DecorType
    {
        Frame,
        Vase,
    }
}

/*
 * Lists three event offer kinds, numbered 0 to 2 in declared order.
 */
namespace DRARITEC.Patrol.Purchases
{
    public enum EventOfferType
    {
        StartKit,
        DecorKit,
        CalendarKit
    }
}

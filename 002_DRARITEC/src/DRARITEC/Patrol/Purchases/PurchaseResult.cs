/*
 * Outcome of a purchase: Succeeded is 0, Failed 1 and Cancelled 2.
 */
namespace DRARITEC.Patrol.Purchases
{
    public enum PurchaseResult
    {
        Succeeded,
        Failed,
        Cancelled
    }
}

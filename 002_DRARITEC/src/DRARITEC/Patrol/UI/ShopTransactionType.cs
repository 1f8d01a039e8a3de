/*
 * Direction of a shop transaction: Buy is 0, Sell is 1.
 */
namespace DRARITEC.Patrol.UI
{
    public enum ShopTransactionType
    {
        Buy,
        Sell
    }
}

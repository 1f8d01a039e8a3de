/*
 * Soft is 0 and Hard is 1, the reverse of Purchases.CurrencyType's numbering.
 */
namespace DRARITEC.Patrol.Trade
{
    public enum CurrencyType
    {
        Soft,
        Hard,
    }
}

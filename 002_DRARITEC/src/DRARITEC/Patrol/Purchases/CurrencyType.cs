/*
 * Hard is 0 and Soft is 1, the reverse of Trade.CurrencyType's numbering.
 */
namespace DRARITEC.Patrol.Purchases
{
    public enum CurrencyType
    {
        Hard,
        Soft,
    }
}

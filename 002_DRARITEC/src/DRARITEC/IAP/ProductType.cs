/*
 * Store product kinds: consumable, non-consumable, or a subscription of fixed length.
 */
namespace DRARITEC.IAP
{
	public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription1Week,
        Subscription1Month,
        Subscription3Months,
        Subscription6Months,
        Subscription1Year
    }
}

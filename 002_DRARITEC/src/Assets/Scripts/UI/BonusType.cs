/*
 * Enum of bonus kinds, valued 0 to 4 in declaration order.
 */
namespace Assets.Scripts.UI
{
    public enum BonusType
    {
        IncreaseInventory,
        Hard,
        Soft,
        Inventory,
        Custom,
    }    
}

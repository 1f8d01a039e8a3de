/*
 * Plain pair of an inventory item and a quantity, both set by the constructor.
 */
namespace DRARITEC.Patrol.Data.State
{
    public class SimpleQuestState
    {
        public InventoryId Id;
        public int Quantity;

        public SimpleQuestState(InventoryId id, int quantity)
        {
            Id = id;
            Quantity = quantity;
        }
    }
}

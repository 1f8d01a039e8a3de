using DRARITEC.Patrol.Trade;

namespace DRARITEC.Patrol.Data.Definition
{
    public interface IShopSlotDefinition
	{
        /// <summary>
        /// SlotID is only an int, and ShopID says which shop the slot belongs to.
        /// </summary>
        int SlotID { get; }
        /// <summary>
        /// Индентификатор магазина
        /// </summary>
        ShopID ShopID { get; }
        /// <summary>
        /// Уровень магазина, при котором происходит разблокировка слота
        /// </summary>
        int MinimalShopLevel { get; }
    }
}

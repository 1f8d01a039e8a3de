namespace DRARITEC.Patrol.Data.State
{
    /// <summary>
    /// Типы Фамильяр Отсижен.
    /// </summary>
    public enum PediaType
    {
        /// <summary>
        /// Familiar is 0 here but 2 in InventoryType, so convert by name, not by cast.
        /// </summary>
        Familiar,
        Plant,
        FairyItem,
    }
}

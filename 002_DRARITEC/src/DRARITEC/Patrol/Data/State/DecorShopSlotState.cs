using System;

namespace DRARITEC.Patrol.Data.State
{
    /// <summary>
    /// Serializable public fields, so renaming one changes its serialized name. An unset
    /// LastRefreshDateTime is DateTime.MinValue.
    /// </summary>
    [Serializable]
    public class DecorShopSlotState
    {
        public int SlotID;
        /// <summary>
        /// ID товара отображаемый на полке
        /// </summary>
        public string ItemID;
        /// <summary>
        /// Выдернутый с магазина и проданный товар
        /// </summary>
        public bool SoldOut;
        /// <summary>
        /// Время последнего обновления товара
        /// </summary>
        public DateTime LastRefreshDateTime;
    }
}

using DRARITEC.Patrol.Data.Definition;

namespace DRARITEC.Patrol.UI
{
    /// <summary>
    /// Данные для отображения предмета в инвентаре
    /// </summary>
    public class InventoryItem
    {
        /// <summary>
        /// Идентификатор предмета
        /// </summary>
        public string ID { get; set; }
        /// <summary>
        /// Тип предмета, если собираемый
        /// </summary>
        public CollectibleGroup.CollectibleGroupType CollectibleGroupType { get; set; }
        /// <summary>
        /// Кол-во предметов
        /// </summary>
        public int Quantity { get; set; }
        /// <summary>
        /// Является ли собираемым 
        /// </summary>
        public bool IsCollectable { get; set; }
        /// <summary>
        /// Кол-во звезд
        /// </summary>
        public int Stars { get; set; }
        /// <summary>
        /// Иконка
        /// </summary>
        public string TextureName { get; set; }
    }
}

using System;
using UnityEngine;
using DRARITEC.Patrol.Helpers;

namespace DRARITEC.Patrol.Items
{
    /// <summary>
    /// Компонент, используемый для сущностей, которые можно отобразить в инвентаре, и для которых требуется указать иконку этой сущности.
    /// </summary>
    [Serializable]
    public class Inventoriable : ItemComponent
    {
        /// <summary>
        /// Название ресурса иконки сущности.
        /// </summary>
        [SerializeField, ImageName]
        public string TextureName;

        /// <summary>
        /// Название сущности в инвентаре.
        /// </summary>
        [SerializeField]
        public string InventoryName;

        /// <inheritdoc/>
        public Inventoriable() { }

        /// <summary>
        /// Создает новый компонент инвентаря на основе существующего.
        /// </summary>
        /// <param name="copy">Компонент инвентаря, из которого необходимо скопировать данные.</param>
        public Inventoriable(Inventoriable copy) : base(copy)
        {
            // GetTextureName reads this TextureName, so an item without this component has no icon
            // name.
            TextureName = copy.TextureName;
            InventoryName = copy.InventoryName;
        }

        /// <summary>
        /// This returns a new Inventoriable with the same texture and inventory name.
        /// </summary>
        public override ItemComponent CloneComponent()
        {
            return new Inventoriable(this);
        }
    }
}

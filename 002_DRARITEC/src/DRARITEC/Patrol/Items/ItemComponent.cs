using System;
using UnityEngine;

namespace DRARITEC.Patrol.Items
{
    /// <summary>
    /// Супер-класс для компонентов предоставляемых сущностям игры.
    /// </summary>
    [Serializable]
    public abstract class ItemComponent
    {
        /// <inheritdoc/>        
        public ItemComponent() { }

        /// <summary>
        /// Создает новый компонент с тем же состоянием, что у копируемого компонента.
        /// </summary>
        /// <param name="copy">Копируемый компонент.</param>
        public ItemComponent(ItemComponent copy) { }

        /// <summary>
        /// Создает новый компонент с тем же состоянием, что у текущего.
        /// </summary>
        /// <returns>Новый компонент.</returns>
        public abstract ItemComponent CloneComponent();
    }
}

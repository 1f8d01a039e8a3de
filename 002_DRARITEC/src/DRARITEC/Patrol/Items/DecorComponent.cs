using System;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Trade;

namespace DRARITEC.Patrol.Items
{
    /// <summary>
    /// Компонент декора
    /// </summary>
    [Serializable]
    public class DecorComponent : ItemComponent
    {
        /// <summary>
        /// Тип декора
        /// </summary>
        public DecorType DecorType;

        /// <inheritdoc/>
        public DecorComponent() { }

        /// <summary>
        /// Создает новый компонент декора на основе существующего.
        /// </summary>
        /// <param name="copy">Компонент декора, из которого необходимо скопировать данные.</param>
        public DecorComponent(DecorComponent copy) : base(copy)
        {
            // This is the only state copied. Any added field needs its own copy line.
            DecorType = copy.DecorType;
        }

        /// <summary>
        /// This returns a new DecorComponent with the same DecorType.
        /// </summary>
        public override ItemComponent CloneComponent()
        {
            return new DecorComponent(this);
        }
    }
}

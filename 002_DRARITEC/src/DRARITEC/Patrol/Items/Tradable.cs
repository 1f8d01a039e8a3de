using System;
using DRARITEC.Patrol.Trade;

namespace DRARITEC.Patrol.Items
{
    /// <summary>
    /// Компонент торговли
    /// </summary>
    [Serializable]
    public class Tradable : ItemComponent
    {
        /// <summary>
        /// Цена
        /// </summary>
        public int Price;

        /// <summary>
        /// Тип валюты
        /// </summary>
        public CurrencyType CurrencyType;

        /// <summary>
        /// Можно заносить на станцию
        /// </summary>
        public bool IsDonatable;


        /// <summary>
        /// IsSellable is copied together with IsDonatable.
        /// </summary>
        public bool IsSellable;

        /// <inheritdoc/>
        public Tradable() { }

        /// <summary>
        /// Создает новый компонент торговли на основе существующего.
        /// </summary>
        /// <param name="copy">Компонент торговли, из которого необходимо скопировать данные.</param>
        public Tradable(Tradable copy) : base(copy)
        {
            // Every trade field is copied. A new field needs a line here to survive
            // CloneComponent.
            Price = copy.Price;
            CurrencyType = copy.CurrencyType;
            IsDonatable = copy.IsDonatable;
            IsSellable = copy.IsSellable;
        }

        /// <summary>
        /// This returns a new Tradable with the same price, currency and flags.
        /// </summary>
        public override ItemComponent CloneComponent()
        {
            return new Tradable(this);
        }
    }
}

using System;
using Assets.Scripts.UI;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Helpers;
using DRARITEC.Patrol.UI;
using UnityEngine;

namespace DRARITEC.Patrol.Items
{
    /// <summary>
    /// Компонент бонуса
    /// </summary>
    [Serializable]
    public class BonusComponent : ItemComponent
    {
        /// <summary>
        /// Название ресурса картинки предмета
        /// </summary>
        [SerializeField, ImageName]
        public string TextureName;

        /// <summary>
        /// This is copied by the copy constructor along with TextureName and BonusType.
        /// </summary>
        public string BonusName;

        /// <summary>
        /// Тип бонуса
        /// </summary>
        public BonusType BonusType;

        /// <inheritdoc/>
        public BonusComponent() { }

        /// <summary>
        /// Создает новый компонент бонуса на основе существующего.
        /// </summary>
        /// <param name="copy">Компонент бонуса, из которого необходимо скопировать данные.</param>
        public BonusComponent(BonusComponent copy) : base(copy)
        {
            // Each field is copied by hand, so a new field must be added here or clones lose it.
            TextureName = copy.TextureName;
            BonusName = copy.BonusName;
            BonusType = copy.BonusType;
        }

        /// <summary>
        /// This returns an independent BonusComponent with the same field values.
        /// </summary>
        public override ItemComponent CloneComponent()
        {
            return new BonusComponent(this);
        }
    }
}

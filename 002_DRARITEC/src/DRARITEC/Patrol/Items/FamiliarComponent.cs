namespace DRARITEC.Patrol.Items
{
    /// <summary>
    /// Компонент питомца
    /// </summary>
    public class FamiliarComponent : ItemComponent
    {
        /// <summary>
        /// Кол-во звезд
        /// </summary>
        public int Star;

        /// <inheritdoc/>
        public FamiliarComponent() { }

        /// <summary>
        /// Создает новый компонент питомца на основе существующего.
        /// </summary>
        /// <param name="copy">Компонент питомца, из которого необходимо скопировать данные.</param>
        public FamiliarComponent(FamiliarComponent copy) : base(copy)
        {
            // Star is read by GetStarsIfExists, and it takes priority over a PlantComponent's
            // stars.
            Star = copy.Star;
        }

        /// <summary>
        /// This returns a new FamiliarComponent with the same Star.
        /// </summary>
        public override ItemComponent CloneComponent()
        {
            return new FamiliarComponent(this);
        }
    }
}

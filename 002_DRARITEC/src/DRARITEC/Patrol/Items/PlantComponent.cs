namespace DRARITEC.Patrol.Items
{
    /// <summary>
    /// Компонент растения
    /// </summary>
    public class PlantComponent : ItemComponent
    {
        /// <summary>
        /// Кол-во звезд
        /// </summary>
        public int Star;

        /// <inheritdoc/>
        public PlantComponent() { }

        /// <summary>
        /// Создает новый компонент растения на основе существующего.
        /// </summary>
        /// <param name="copy">Компонент растения, из которого необходимо скопировать данные.</param>
        public PlantComponent(PlantComponent copy) : base(copy)
        {
            Star = copy.Star;
        }

        public override ItemComponent CloneComponent()
        {
            return new PlantComponent(this);
        }
    }
}

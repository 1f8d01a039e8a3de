namespace DRARITEC.Patrol.Items
{
    /// <summary>
    /// This component ties an item to a group through GroupId.
    /// </summary>
    public class CollectableGroupComponent : ItemComponent
    {
        /// <summary>
        /// ID-шник группы
        /// </summary>
        public string GroupId;

        /// <inheritdoc/>
        public CollectableGroupComponent() { }

        /// <summary>
        /// Создает новый компонент группы на основе существующего.
        /// </summary>
        /// <param name="copy">Компонент группы, из которого необходимо скопировать данные.</param>
        public CollectableGroupComponent(CollectableGroupComponent copy) : base(copy)
        {
            // A new field must be copied here too or CloneComponent drops it.
            GroupId = copy.GroupId;
        }

        /// <summary>
        /// This returns a new CollectableGroupComponent carrying the same GroupId.
        /// </summary>
        public override ItemComponent CloneComponent()
        {
            return new CollectableGroupComponent(this);
        }
    }
}

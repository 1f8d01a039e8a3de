namespace DRARITEC.Patrol.Collectables
{
    /// <summary>
    /// Типы коллекционных объектов.
    /// </summary>
    public enum CollectableType
    {
        /// <summary>
        /// Familiar is 0, the default for an unset CollectableType.
        /// </summary>
        Familiar,
        Plant
    }
}

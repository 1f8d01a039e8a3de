namespace DRARITEC.Patrol.Collectables
{
    /// <summary>
    /// Типы возможных инструментов.
    /// </summary>
    public enum ToolType
    {
        /// <summary>
        /// Values start at 1, so a default zero matches no tool.
        /// </summary>
        Camera = 1,

        Sickle = 2
    }
}

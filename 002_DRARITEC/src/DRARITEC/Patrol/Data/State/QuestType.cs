namespace DRARITEC.Patrol.Data.State
{
    /// <summary>
    /// Collect is 0, the default for an unset quest type.
    /// </summary>
    public enum QuestType
    {
        Collect,	    // Случайные поручения
        WaitTime,	    // Не предусмотрено в данной версии
        TextDescription // Квестовая линейка
    }
}

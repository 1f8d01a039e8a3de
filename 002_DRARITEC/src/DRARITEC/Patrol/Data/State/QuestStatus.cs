namespace DRARITEC.Patrol.Data.State
{
    /// <summary>
    /// Completed is 0, so an unset status reads as completed; all values are implicit.
    /// </summary>
    public enum QuestStatus
    {
        Completed,      // Задание выполнено. Всё, что было нужно, успешно доставлено адресату!
        Collecting,     // В процессе сбора предметов (не обязательно к квесту в данный момент). Трекер
        Cooldown,       // Случайное поручение, ждем пока обновится его статус.
        Passed,         // Истёк срок поручения (не Сюжетная линия)
        Text,           // Текстовый статус (не Сюжетная линия)
    }
}

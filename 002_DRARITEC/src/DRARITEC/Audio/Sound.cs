namespace DRARITEC.Audio
{
    /// <summary>
    /// Sounds the game plays; each name is also the Master Audio group that plays it.
    /// </summary>
    public enum Sound
    {
        None,
        Rain,
        Park,
        Forest,
        Cars,
        Teleporting,
        QuestNotification,
        Photo,
        NewMessageNotification,
        MagicCrystal,
        Encyclopediaopen,
        DailyQuestNotification,
        CollectFamiliar,
        ButtonTap,
        BackpackOpen
    }
}

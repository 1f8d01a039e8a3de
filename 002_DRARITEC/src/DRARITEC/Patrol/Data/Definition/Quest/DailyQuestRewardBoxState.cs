/*
 * Two-state enums for the hard and soft daily quest reward boxes.
 */
namespace DRARITEC.Patrol.Data.Definition.Quest
{
    public enum DailyQuestRewardHardBoxState
    {
        Closed,
        Opened,
    }

    public enum DailyQuestRewardSoftBoxState
    {
        InProgress,
        Done,
    }
}

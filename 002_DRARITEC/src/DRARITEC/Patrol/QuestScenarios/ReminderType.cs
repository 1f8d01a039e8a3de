/*
 * Six quest reminder kinds, numbered 0 to 5 in declared order.
 */
namespace DRARITEC.Patrol.QuestScenarios
{
    public enum ReminderType
    {
        Run,
        ClickNpc,
        Collect,
        EnterLocation,
        BuyItem,
        OpenInterfaceWindow,
    }
}

/*
 * Where added quest items go: Inventory is 0, Storage is 1.
 */
namespace DRARITEC.Patrol.QuestScenarios.QuestAddItems
{
    public enum UserStorageType
    {
        Inventory,
        Storage,
    }
}

/*
 * Plain data holder pairing an item id with a count and a storage type.
 */
namespace DRARITEC.Patrol.QuestScenarios.QuestAddItems
{
    public class UserStorageItemInfo
    {
        public string ItemId;
        public int Count;
        public UserStorageType UserStorageType;
    }
}

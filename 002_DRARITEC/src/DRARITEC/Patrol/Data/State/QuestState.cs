/*
 * Plain record of one quest's inventory item, quantity and name, set once by the constructor.
 */
using DRARITEC.Patrol.Data.Definition.Quest;
using Newtonsoft.Json;

namespace DRARITEC.Patrol.Data.State
{
    public class QuestState
    {
        public InventoryId Id;
        public int Quantity;
        public string QuestName;

        /// <summary>
        /// Left out of Json.NET output, so after a reload it holds the enum default.
        /// </summary>
        [JsonIgnore]
        public QuestStatus QuestStatus;

        public QuestState(InventoryId id, int quantity, string questName)
        {
            Id = id;
            Quantity = quantity;
            QuestName = questName;
        }
    }
}

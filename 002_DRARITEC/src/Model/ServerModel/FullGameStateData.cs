/*
 * Groups the per-area user records for currency, inventory, scenarios, GUI panels and quests into
 * one container.
 */
namespace Model.ServerModel
{
    public class FullGameStateData
    {
        public UserCurrency Currency;
        public UserInventoryData UserInventoryData;
        public UserScenarioData UserScenarioData;
        public UserGuiPanelData UserGuiPanelData;
        public UserQuestData UserQuestData;
    }
}

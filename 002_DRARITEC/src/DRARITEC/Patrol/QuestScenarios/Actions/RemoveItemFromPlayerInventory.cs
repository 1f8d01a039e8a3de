/*
 * Removes Quantity units of ItemName from the player's inventory in one call, then finishes.
 * Behaviour for missing items or short stock is left to Inventory.Remove.
 */
using DRARITEC.Patrol.Data.Models;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    /// <summary>
    /// PlayMaker action. Remove an item from player inventory
    /// </summary>
    public sealed class RemoveItemFromPlayerInventory : ScenarioBaseAction
    {
        public string ItemName;
        public int Quantity;


        [Dependency]
        public IPlayerItemsModel PlayerItemsModel { private get; set; }

        public override void OnDerivedEnter()
        {
            PlayerItemsModel.Inventory.Remove(ItemName, Quantity);
            Finish();
        }
    }
}

/*
 * Scenario action that finishes once the player holds between QuantityMin and QuantityMax of
 * ItemName, with both bounds inclusive. It checks at once on entry and again on every inventory
 * change. Example: with a minimum of 2 and a maximum of 5, holding 5 items finishes, while holding
 * 1 or 6 keeps waiting.
 */
using DRARITEC.Patrol.Data.Models;
using HutongGames.PlayMaker;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public sealed class WaitForPlayerItemInRange : ScenarioBaseAction
    {
        public string ItemName;
        public int QuantityMin;
        public int QuantityMax;

        [Dependency]
        public IPlayerItemsModel PlayerItemsModel { private get; set; }

        public override void OnDerivedEnter()
        {
            PlayerItemsModel.Inventory.OnCollectionChanged += OnPlayerInventoryChanged;
            OnPlayerInventoryChanged();
        }

        public override void OnDerivedExit()
        {
            PlayerItemsModel.Inventory.OnCollectionChanged -= OnPlayerInventoryChanged;
        }

        private void OnPlayerInventoryChanged()
        {
            // The count is read fresh on each call, so drops as well as gains in the inventory are
            // judged.
            var playerItemsCount = PlayerItemsModel.GetConcreteItemQuantity(ItemName);
            if (playerItemsCount >= QuantityMin && playerItemsCount <= QuantityMax)
            {
                PlayerItemsModel.Inventory.OnCollectionChanged -= OnPlayerInventoryChanged;
                Finish();
            }
        }
    }
}

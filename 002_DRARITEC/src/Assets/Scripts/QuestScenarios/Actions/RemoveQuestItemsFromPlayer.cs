/*
 * Takes a quest's collected items back out of the player's inventory. The action reads the quest's
 * CollectibleParams and resolves each name to a collectable group. It then removes NeedToCollect
 * units, each time taking one unit from the first item in the group that is in stock.
 */
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using HutongGames.PlayMaker;
using UnityDI;
using DRARITEC.Patrol.QuestScenarios.Actions;

namespace Assets.Scripts.QuestScenarios.Actions
{
    /// <summary>
    /// PlayMaker action. Remove quest items from player
    /// </summary>
    public sealed class RemoveQuestItemsFromPlayer : ScenarioBaseAction
    {
        /// <summary>
        /// Quest id
        /// </summary>
        [RequiredField]
        public string QuestId;

        [Dependency]
        public CollectableGroupsDB CollectableGroupsDB { private get; set; }

        [Dependency]
        public IPlayerItemsModel PlayerItemsModel { private get; set; }

        [Dependency]
        public QuestsModel QuestsModel { private get; set; }

        public override void OnDerivedEnter()
        {
            var quest = QuestsModel.GetQuestById(QuestId);
            // A missing quest logs an error and finishes without changing the inventory.
            if (quest == null)
            {
                UnityEngine.Debug.LogError("Cant find quest with id = " + QuestId);
                Finish();
                return;
            }

            foreach (var coll in quest.CollectibleParams)
            {
                var any = CollectableGroupsDB.GetByID(coll.CollectItemName);
                var groups = any.ItemsId;

                // Example: NeedToCollect 3, group items [a, b], a has 1 and b has 5: a is removed
                // once, then b twice. When no item in the group is in stock, that unit is skipped
                // without error.
                for (var i = 0; i < coll.NeedToCollect; i++)
                {
                    foreach (var key in groups)
                    {
                        if (PlayerItemsModel.Inventory.GetQuantity(key) <= 0)
                            continue;
                        PlayerItemsModel.Inventory.Remove(key, 1);
                        break;
                    }
                }
            }
            Finish();
        }
    }
}

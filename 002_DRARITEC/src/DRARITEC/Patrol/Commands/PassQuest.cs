/*
 * Removes a quest's collectible items from the player's inventory. It turns the quest's
 * collectible params into group-name and quantity requirements, then picks every inventory item
 * whose collectible group matches a requirement. From each such item it takes up to what that
 * requirement still asks for. Items that belong to no collectible group are left untouched.
 */
using System;
using System.Linq;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Definition.Quest;
using DRARITEC.Patrol.Data.Definition.Upgrade;
using DRARITEC.Patrol.Data.Managers;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Items;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.Commands
{
    public class PassQuest : ICommand
    {
        private readonly string _id;

        public PassQuest(string id)
        {
            SceneObject.Builder.BuildUp(this);
            _id = id;
        }

        [Dependency]
        public QuestsModel QuestsModel { private get; set; }

        [Dependency]
        public ItemsDatabase ItemsDatabase { private get; set; }

        [Dependency]
        public CurrencyModel CurrencyModel { private get; set; }

        [Dependency]
        public IPlayerItemsModel PlayerItemsModel { private get; set; }

        [Dependency]
        public CollectableGroupsDB CollectableGroupsDb { get; private set; }

        [Dependency]
        public ItemDB ItemDb { get; private set; }

        public event Action Done = () => { };

        public void Execute()
        {
            // Each requirement's ItemName holds a collectible group name, which is matched below
            // against CollectableGroupsDb groups, not against item ids.
            ItemRequirementDefinition[] needToCollect =
                QuestsModel.GetQuestById(_id).CollectibleParams.Select(x => new ItemRequirementDefinition
                {
                    ItemName = x.CollectItemName,
                    Quantity = x.NeedToCollect
                }).ToArray();
            global::System.Collections.Generic.List<string> itemIdsToClear = new global::System.Collections.Generic.List<string>();
            foreach (string itemId in PlayerItemsModel.Inventory.GetInventoryIdsExist())
            {
                CollectibleGroup collectibleGroup = CollectableGroupsDb.GetByItemID(itemId);
                if (collectibleGroup == null) continue;
                string groupName = collectibleGroup.Name;
                if (needToCollect.Any(x => x.ItemName == groupName))
                {
                    itemIdsToClear.Add(itemId);
                }
            }

            // GroupBy keeps groups in the order their star value first appears, and Reverse flips
            // that order. Items are therefore visited group by group, starting with the star value
            // seen last in the inventory list.
            global::System.Collections.Generic.IEnumerable<string> sortedItems =
                itemIdsToClear.GroupBy(x => ItemDb.GetById(x).GetStarsIfExists()).Reverse().SelectMany(x => x);

            foreach (string itemId in sortedItems)
            {
                // Every id here passed the group-name check above, so a matching requirement is
                // found.
                ItemRequirementDefinition requirement = needToCollect.FirstOrDefault(x =>
                    CollectableGroupsDb.GetByItemID(itemId).Name == x.ItemName);
                int currentRestQuantity = PlayerItemsModel.Inventory.GetQuantity(itemId);
                // Takes at most the quantity still owed and at most what is held: a requirement of
                // 5 with 3 held removes 3 and lowers the requirement to 2, while a requirement of
                // 0 removes nothing.
                int delta = Mathf.Clamp(requirement.Quantity, 0, currentRestQuantity);
                requirement.Quantity -= delta;
                PlayerItemsModel.Inventory.Remove(itemId, delta);
            }

            Done();
        }

        public void Undo()
        {
        }
    }
}

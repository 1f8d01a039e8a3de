/*
 * Builds a collectible quest from a season quest template. It picks up to three random collectible
 * groups from the unlocked, unconditional familiar and plant groups, and splits the template's
 * target amount among them. The result replaces any quest stored under the given id and keeps its
 * Mark. Execute runs this and then fires Done; Undo removes the quest stored under the given id.
 */
using System;
using System.Collections.Generic;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using UnityDI;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Definition.Quest;
using DRARITEC.Patrol.InteractiveObject;
using System.Linq;
using DRARITEC.Patrol.Items;
using DRARITEC.Patrol.Nature;
using UnityEngine;
using DRARITEC.Patrol.Data.Managers;

namespace DRARITEC.Patrol.Commands
{
    public class AddQuestBySeasonQuestTemplate : ICommand
    {
        readonly string _id;
        readonly InteractiveObjectID _interactiveObjectID;
        readonly SeasonQuest _seasonQuest;
        public AddQuestBySeasonQuestTemplate(
            SeasonQuest seasonQuest,
            string id,
            InteractiveObjectID interactiveObjectID)
        {
            UnityDI.SceneObjectBinding.SceneObject.Builder.BuildUp(this);
            _seasonQuest = seasonQuest;
            _id = id;
            _interactiveObjectID = interactiveObjectID;
        }

        public event Action Done = () => { };

        [Dependency]
        public QuestsModel QuestsModel { private get; set; }
        [Dependency]
        public UnlocksModel UnlocksModel { private get; set; }
        [Dependency]
        public CollectableGroupsDB CollectableGroupsDb { get; private set; }
        [Dependency]
        public ItemDB ItemDb { get; private set; }


        public void Execute()
        {
            AddQuestByTemplate(_seasonQuest);
            Done();
        }

        public void Undo()
        {
            QuestsModel.RemoveQuest(_id);
        }

        void AddQuestByTemplate(SeasonQuest template)
        {
            // Only familiar and plant groups whose unlock bits are all set in the current unlock
            // state, and that are tied to no light cycle or weather (every flag, -1).
            var filtedGroups = CollectableGroupsDb.CollectibleGroups
                .Where(x => x.GroupType == CollectibleGroup.CollectibleGroupType.Familiars || x.GroupType == CollectibleGroup.CollectibleGroupType.Plants)
                .Where(x => (x.UnlockID & UnlocksModel.GetUnlockState()) == x.UnlockID)
                .Where(x => x.LightCycle == (LightCycle)(-1))
                .Where(x => x.Weather == (Weather)(-1)).ToList();

            // With no eligible group the method logs and returns, so no quest is added, yet
            // Execute still fires Done.
            if (filtedGroups.Count == 0)
            {
                Debug.LogError("No matches by filter");
                return;
            }

            List<CollectibleParam> collectibleParams = new List<CollectibleParam>();

            // Holds how many items still need to be assigned; each target takes part of it.
            int targetsAmount = template.TargetsAmount;

            // At most three targets. Example with 5: the first target draws 1..5, say 2, leaving
            // 3; the second draws 1..3, say 3, leaving 0, and the loop stops. Whenever the third
            // round is reached it takes all that remains, so the counts always sum to
            // TargetsAmount. With TargetsAmount below 1 the list stays empty.
            for (int i = 0; i < 3; i++)
            {
                if (targetsAmount < 1)
                {
                    break;
                }

                // The upper bound of the integer Random.Range is exclusive, so any index from 0 to
                // Count-1 can be picked, and the same group can be picked more than once.
                var collectableGroup = filtedGroups[UnityEngine.Random.Range(0, filtedGroups.Count)];

                List<Item> items = new List<Item>();
                foreach (var itemId in collectableGroup.ItemsId)
                {
                    items.Add(ItemDb.GetById(itemId));
                }

                // Max needs at least one item, so each chosen group must list item ids; the icon
                // comes from the first item with the most stars.
                int maxStar = items.Max(y => y.GetStarsIfExists());

                Item maxStarItem = items.FirstOrDefault(x => x.GetStarsIfExists() == maxStar);

                CollectibleParam target = new CollectibleParam
                {
                    CollectItemName = collectableGroup.Name,
                    CollectItemTexture = maxStarItem.GetTextureName(),
                    Collected = 0,
                    NeedToCollect = i == 2 ? targetsAmount : UnityEngine.Random.Range(1, targetsAmount + 1)
                };
                targetsAmount -= target.NeedToCollect;

                // A repeat pick of the same group adds its count to the existing target, so each
                // group name appears at most once.
                if (collectibleParams.Any(x => x.CollectItemName == target.CollectItemName))
                {
                    collectibleParams.FirstOrDefault(x => x.CollectItemName == target.CollectItemName).NeedToCollect += target.NeedToCollect;
                }
                else
                {
                    collectibleParams.Add(target);
                }
            }

            // The old quest is looked up and removed by the id passed in, while the new quest is
            // added under template.Id.
            var temp = QuestsModel.GetQuestById(_id);
            bool mark = false;
            if (temp != null)
            {
                mark = temp.Mark;
                QuestsModel.RemoveQuest(_id);
            }
            QuestsModel.AddNewCollectibleQuest(template.Id, template.Title, template.Description, _interactiveObjectID, collectibleParams, mark);
        }
    }
}

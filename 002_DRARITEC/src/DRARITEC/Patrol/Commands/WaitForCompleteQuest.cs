/*
 * Waits for a Collect-type quest to have all its collectibles gathered and for the player to then
 * click the quest's interactive object, and then raises Done. Execute validates the quest,
 * subscribes to QuestsModel.QuestModelChanged and checks once. Each check adds or removes the
 * click listener by readiness, and a click runs Undo before Done.
 */
using System;
using System.Linq;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.Commands
{
    public class WaitForCompleteQuest : ICommand
    {
        [Dependency]
        public QuestsModel QuestsModel { private get; set; }

        [Dependency]
        public IInteractiveObjectsManager InteractiveObjectsManager { private get; set; }
        
        private readonly string _id;

        public WaitForCompleteQuest(string id)
        {
            SceneObject.Builder.BuildUp(this);
            this._id = id;
        }

        public event Action Done = () => { };

        public void Execute()
        {
            IQuest quest = QuestsModel.GetQuestById(_id);

            if (quest == null)
            {
                Debug.LogError($"[WaitForCompleteQuest] Cant find quest with id = {_id}");
                return;
            }

            if (quest.QuestType != QuestType.Collect)
            {
                Debug.LogError($"[WaitForCompleteQuest] Tried to wait collectible quest, but quest type is not collectible. {_id}");
                return;
            }

            QuestsModel.QuestModelChanged += QuestModelChanged;

            // Runs the check once right away, so a quest that is already complete gets its click
            // listener without waiting for a model change.
            QuestModelChanged();
        }

        public void Undo()
        {
            QuestsModel.QuestModelChanged -= QuestModelChanged;
            
            var quest = QuestsModel.GetQuestById(_id);
            if (quest != null)
            {
                InteractiveObjectsManager.UnsubscribeClickListener(quest.InteractiveObjectID, OnNpcClick);
            }
        }

        private void QuestModelChanged()
        {
            var quest = QuestsModel.GetQuestById(_id);

            // For example, entries at 5/5 and 2/2 Collected/NeedToCollect give ready, while one at
            // 3/5 does not; an empty list counts as ready.
            var isReady = quest.CollectibleParams.All(x => x.Collected >= x.NeedToCollect);

            if (isReady)
            {
                InteractiveObjectsManager.SubscribeClickListener(quest.InteractiveObjectID, OnNpcClick);
            }
            else
            {
                InteractiveObjectsManager.UnsubscribeClickListener(quest.InteractiveObjectID, OnNpcClick);
            }
        }
        
        private void OnNpcClick()
        {
            // Undo runs first so that no later model change can subscribe the click listener again
            // after Done.
            Undo();

            Done();
        }
    }
}

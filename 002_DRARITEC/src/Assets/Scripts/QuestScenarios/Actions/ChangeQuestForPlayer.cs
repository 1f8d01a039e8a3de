/*
 * Replaces an existing quest with an edited copy when a PlayMaker scenario state is entered. The
 * action looks up the quest by QuestId. Each field is taken from the inspector when its Change
 * flag is set and from the old quest otherwise. The old quest is then removed and a new one is
 * added under the same id, through the QuestsModel method that matches the inspector's QuestType.
 * CollectibleInfo is the serializable inspector row that a local function turns into
 * CollectibleParam entries.
 */
using Assets.Scripts.QuestScenarios.Actions;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.QuestScenarios.Editor;
using HutongGames.PlayMaker;
using System.Collections.Generic;
using UnityDI;
using UnityEngine;

namespace Assets.Scripts.QuestScenarios.Actions
{
    /// <summary>
    /// PlayMaker action. Change some quest
    /// </summary>
    public sealed class ChangeQuestForPlayer : ScenarioBaseAction
    {
        #region Inspector properties
        /// <summary>
        /// Selects the quest to edit and is reused unchanged as the id of the replacement quest.
        /// </summary>
        [RequiredField]
        public string QuestId;
        /// <summary>
        /// Is need to change quest title?
        /// </summary>
        public bool ChangeQuestTitle;

        /// <summary>
        /// Quest title
        /// </summary>
        public string QuestTitle;
        /// <summary>
        /// Is need to change quest description
        /// </summary>
        public bool ChangeQuestDescription;
        /// <summary>
        /// Quest description
        /// </summary>
        public string QuestDescription;
        /// <summary>
        /// Is need to change npc person
        /// </summary>
        public bool ChangeNpcPerson;
        /// <summary>
        /// Npc person
        /// </summary>
        [DRARITEC.Patrol.QuestScenarios.Editor.FilteredEnum]
        public InteractiveObjectID InteractiveObjectID;

        /// <summary>
        /// Quest type
        /// </summary>
        public QuestType QuestType;
        /// <summary>
        /// Is need to change CollectibleInfo
        /// </summary>
        public bool ChangeCollectibleInfos;
        /// <summary>
        /// Collectible infos
        /// </summary>
        public CollectibleInfo[] CollectibleInfos;

        /// <summary>
        /// Is need to change cooldown params
        /// </summary>
        public bool ChangeCooldownParams;
        /// <summary>
        /// Seconds to unlock quest
        /// </summary>
        public int UnlockSeconds;
        #endregion

        [Dependency]
        public QuestsModel QuestsModel { private get; set; }

        /// <summary>
        /// Read only by InitTimeParam, to price skipping the cooldown.
        /// </summary>
        [Dependency]
        public ProjectSettingsDB ProjectSettingsDB
        {
            get;
            set;
        }

        public override void OnDerivedEnter()
        {
            //validate input
            var oldQuest = QuestsModel.GetQuestById(QuestId);
            // An unknown id logs an error and finishes the state without touching QuestsModel.
            if (oldQuest == null)
            {
                Debug.LogError("cant find quest with name to modify - " + QuestId);
                Finish();
                return;
            }

            var id = QuestId;
            // Each field follows the same rule: flag set gives the inspector value, flag clear
            // keeps the old quest's value, so an edit with all flags off rebuilds an identical
            // quest apart from its type.
            var title = ChangeQuestTitle ? QuestTitle : oldQuest.QuestTitle;
            var descr = ChangeQuestDescription ? QuestDescription : oldQuest.QuestDescription;
            // Mark has no Change flag and is always copied from the old quest.
            var mark = oldQuest.Mark;
            var npc = ChangeNpcPerson ? InteractiveObjectID : oldQuest.InteractiveObjectID;
            // Rows map one to one, e.g. two inspector rows {Name "Any", Quantity 3} and {Name X,
            // Quantity 1} give two CollectibleParams with NeedToCollect 3 and 1.
            var items = ChangeCollectibleInfos
                                ? InitCollectibleParams(CollectibleInfos)
                                : oldQuest.CollectibleParams;
            var cooldown = ChangeCooldownParams ? InitTimeParam() : oldQuest.CooldownParam;



            // The old quest is removed before the replacement is added under the same id.
            QuestsModel.RemoveQuest(QuestId);

            // The type always comes from the inspector, not the old quest, and decides which data
            // is passed on: Collect gets the item list, WaitTime gets the cooldown,
            // TextDescription gets neither.
            switch (QuestType)
            {
                case QuestType.Collect:
                    QuestsModel.AddNewCollectibleQuest(id, title, descr, npc, items, mark);
                    break;
                case QuestType.WaitTime:
                    QuestsModel.AddNewCooldownQuest(id, title, descr, npc, cooldown, mark);
                    break;
                case QuestType.TextDescription:
                    QuestsModel.AddNewTextQuest(id, title, descr, npc, mark);
                    break;
            }

            Finish();

            // An empty array yields an empty list; a null array makes the foreach throw a
            // NullReferenceException.
            List<CollectibleParam> InitCollectibleParams(CollectibleInfo[] colItems)
            {
                var list = new List<CollectibleParam>();
                foreach (var item in colItems)
                {
                    list.Add(new CollectibleParam { CollectItemName = item.Name, NeedToCollect = item.Quantity });
                }
                return list;
            }

            CooldownParam InitTimeParam()
            {
                var t = new CooldownParam();
                t.SecondsToUnlock = UnlockSeconds;
                // The price comes from ProjectSettingsDB for the configured UnlockSeconds, so
                // changing the seconds also changes the unlock price.
                t.UnlockTimePrice = ProjectSettingsDB.GetHardCountBySeconds(Mathf.CeilToInt(UnlockSeconds));
                return t;
            }
        }
    }

    /// <summary>
    /// Collectible info for custom class
    /// </summary>
    [System.Serializable]
    public sealed class CollectibleInfo
    {
        /// <summary>
        /// Item
        /// </summary>
        public int Quantity;

        /// <summary>
        /// Item name
        /// </summary>
        public string Name = "Any";
    }
}

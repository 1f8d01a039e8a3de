/*
 * Deletes the quest with the configured id from QuestsModel, then finishes the state at once.
 * There is no lookup first, so what happens with an unknown id is up to RemoveQuest.
 */
using DRARITEC.Patrol.Data.Models;
using HutongGames.PlayMaker;
using UnityDI;
using DRARITEC.Patrol.QuestScenarios.Actions;

namespace Assets.Scripts.QuestScenarios.Actions
{
    /// <summary>
    /// PlayMaker action. Remove quest from player
    /// </summary>
    public sealed class RemoveQuestFromPlayer : ScenarioBaseAction
    {
        #region Inspector properties
        /// <summary>
        /// Quest id
        /// </summary>
        [RequiredField]
        public string QuestId;
        #endregion

        [Dependency]
        public QuestsModel QuestsModel { private get; set; }

        public override void OnDerivedEnter()
        {
            QuestsModel.RemoveQuest(QuestId);
            Finish();
        }
    }
}

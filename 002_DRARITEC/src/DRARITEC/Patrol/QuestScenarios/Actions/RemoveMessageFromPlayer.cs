/*
 * Deletes the message with the given Id from MessagesModel, then finishes the state without
 * waiting.
 */
using DRARITEC.Patrol.Data.Models;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    /// <summary>
    /// PlayMaker action. Remove message from player
    /// </summary>
    public sealed class RemoveMessageFromPlayer : ScenarioBaseAction
    {
        public string Id;

        [Dependency]
        public MessagesModel MessagesModel { private get; set; }

        public override void OnDerivedEnter()
        {
            MessagesModel.RemoveMessage(Id);
            Finish();
        }
    }
}

/*
 * Scenario action that finishes when UnlockID is in the Complete state. An unlock that is already
 * complete on entry finishes at once. Otherwise UnlockComplete is watched, and only an event for
 * the same id unsubscribes and finishes. OnDerivedExit removes the handler if the state is left
 * first.
 */
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.QuestScenarios.Editor;
using HutongGames.PlayMaker;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public sealed class WaitForUnlockComplete : ScenarioBaseAction
    {
        public UnlockID UnlockID;

        [Dependency]
        public UnlocksModel UnlocksModel { private get; set; }

        public override void OnDerivedEnter()
        {
            var containsInUpgradeCompletedList = UnlocksModel.GetUnlockState(UnlockID) == UnlockState.Complete;
            if (containsInUpgradeCompletedList)
            {
                Finish();
            }
            else
            {
                UnlocksModel.UnlockComplete += OnUnlockComplete;
            }
        }

        private void OnUnlockComplete(UnlockID id)
        {
            if (id == UnlockID)
            {
                UnlocksModel.UnlockComplete -= OnUnlockComplete;
                Finish();
            }
        }

        public override void OnDerivedExit()
        {
            UnlocksModel.UnlockComplete -= OnUnlockComplete;
        }

    }

}

/*
 * Forces the configured unlock to complete through UnlocksModel.ForceCompleteUnlock, then finishes
 * the state.
 */
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    /// <summary>
    /// PlayMaker action. Complete unlock
    /// </summary>
    public sealed class ForceCompleteUnlock : ScenarioBaseAction
    {
        public UnlockID UnlockID;

        [Dependency]
        public UnlocksModel UnlocksModel { private get; set; }

        public override void OnDerivedEnter()
        {
            UnlocksModel.ForceCompleteUnlock(UnlockID);
            Finish();
        }
    }
}

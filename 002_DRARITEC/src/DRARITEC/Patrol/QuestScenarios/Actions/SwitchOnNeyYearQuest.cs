/*
 * Switches on the New Year quest by setting the flag in the saved game state. It then asks
 * QuestScenarioManager to check its database, and finishes.
 */
using DRARITEC.Patrol.Data.State;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public class SwitchOnNeyYearQuest : ScenarioBaseAction
    {
        ///<summary>
        /// Saving settings
        ///</summary>
        [Dependency]
        public ISaveController SaveController
        {
            get;
            private set;
        }

        [Dependency]
        public QuestScenarioManager QuestScenarioManager
        {
            get;
            private set;
        }

        ///<inheritdoc />
        public override void OnDerivedEnter()
        {
            SaveController.GameState.NewYearQuestEnabled = true;
            // Called after the flag is written, so the check runs with the quest already enabled.
            QuestScenarioManager.CheckDB();
            Finish();
        }
    }
}

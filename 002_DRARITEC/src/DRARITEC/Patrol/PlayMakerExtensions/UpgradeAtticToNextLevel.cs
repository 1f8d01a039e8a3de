/*
 * Scenario action that asks the injected AtticModel to move the attic up one level on entry, then
 * finishes.
 */
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.QuestScenarios.Actions;
using UnityDI;

namespace DRARITEC.Patrol.PlayMakerExtensions
{
    public sealed class UpgradeAtticToNextLevel : ScenarioBaseAction
    {
        [Dependency]
        public AtticModel AtticModel { get; set; }

        public override void OnDerivedEnter()
        {
            AtticModel.UpgradeToNextLevel();
            Finish();
        }
    }
}

/*
 * Sets RegularWeatherChangeEnabled to true in the saved game state, then finishes. It only ever
 * switches the setting on; the UnlockID field is not read here.
 */
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    /// <summary>
    /// PlayMaker action. Enable regular weather change
    /// </summary>
    public sealed class EnableRegularWeatherChange : ScenarioBaseAction
    {
        public UnlockID UnlockID;

        [Dependency]
        public ISaveController SaveController { private get; set; }

        public override void OnDerivedEnter()
        {
            SaveController.GameState.RegularWeatherChangeEnabled = true;
            Finish();
        }
    }
}

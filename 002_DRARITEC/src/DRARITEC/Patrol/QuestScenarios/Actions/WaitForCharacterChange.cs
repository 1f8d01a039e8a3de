/*
 * Waits for PlayerModel to report a character change and then finishes. The handler is removed
 * after the first change or when the state exits.
 */
using DRARITEC.Patrol.Data.Models;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public sealed class WaitForCharacterChange : ScenarioBaseAction
    {
        [Dependency]
        public PlayerModel PlayerModel { private get; set; }

        public override void OnDerivedEnter()
        {
            PlayerModel.OnCharacterChange += OnCharacterChanged;
        }

        private void OnCharacterChanged()
        {
            PlayerModel.OnCharacterChange -= OnCharacterChanged;
            Finish();
        }

        public override void OnDerivedExit()
        {
            PlayerModel.OnCharacterChange -= OnCharacterChanged;
        }
    }
}

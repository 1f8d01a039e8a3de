/*
 * Completes on the first PlayerMoved event from CharacterControl, with no filtering. It then
 * unsubscribes, raises ConditionFullfiled and cancels the pending show-reminder call.
 */
using DRARITEC.Patrol.Interactivity.Character;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios
{
    public class RunReminder : BaseReminder
    {
        [Dependency]
        public CharacterControl CharacterControl { private get; set; }

        public override void Initialize(Assets.Scripts.QuestScenarios.Actions.ActivateReminder action)
        {
            base.Initialize(action);
            this.CharacterControl.PlayerMoved += this.ConditionFullfiledHandler;
        }

        private void ConditionFullfiledHandler()
        {
            // Without this the condition would be raised again on every later move.
            this.CharacterControl.PlayerMoved -= this.ConditionFullfiledHandler;
            this.RaiseConditionFullfiled();
            this.RuntimeTimer.Cancel(this.RaiseShowReminder);
        }
    }
}

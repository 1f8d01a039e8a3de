/*
 * Shows a mentor alert with Message and finishes the state when the alert is closed. Exiting early
 * unsubscribes the close handler.
 */
using Assets.Scripts.UI.MentorMouse;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    public class ShowMentorAlert : ScenarioBaseAction
    {
        public string Message;
        [Dependency]
        public MentorMediator MentorMediator { get; set; }

        public override void OnDerivedEnter()
        {
            MentorMediator.OnAlertClosed += OkOkClicked;
            MentorMediator.ShowAlert(Message);
        }

        public override void OnDerivedExit()
        {
            MentorMediator.OnAlertClosed -= OkOkClicked;
        }

        private void OkOkClicked()
        {
            MentorMediator.OnAlertClosed -= OkOkClicked;
            Finish();
        }
    }
}

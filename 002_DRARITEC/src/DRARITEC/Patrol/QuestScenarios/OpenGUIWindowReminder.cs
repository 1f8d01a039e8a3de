/*
 * Completes when UIHelper reports that the configured UIWindow was opened; until then every
 * WindowWasOpened notification is compared with it. UIElementOpenedNotificator is one component
 * that reports openings to UIHelper.
 */
using DRARITEC.Patrol.Data.Models;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios
{
    public  class OpenGUIWindowReminder : BaseReminder
    {
        [Dependency]
        public UIHelper UIHelper { private get; set; }

        private UIWindow _windowToOpen;

        public override void Initialize(Assets.Scripts.QuestScenarios.Actions.ActivateReminder action)
        {
            base.Initialize(action);
            this._windowToOpen = action.UIWindowToOpen;
            this.UIHelper.WindowWasOpened += this.ConditionFullfiledHandler;
        }

        private void ConditionFullfiledHandler(UIWindow windowToOpen)
        {
            // Openings of other windows are ignored and leave both the subscription and the timer
            // in place.
            if (_windowToOpen == windowToOpen)
            {
                this.UIHelper.WindowWasOpened -= this.ConditionFullfiledHandler;
                this.RaiseConditionFullfiled();
                this.RuntimeTimer.Cancel(this.RaiseShowReminder);
            }
        }
    }
}

/*
 * Completes on a click on one interactive object. Initialize registers a click listener for the
 * object id taken from the action. The first click unregisters it, raises ConditionFullfiled and
 * cancels the pending show-reminder call.
 */
using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.QuestScenarios.Actions;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios
{
    public class ClickNpcReminder : BaseReminder
    {
        [Dependency]
        public IInteractiveObjectsManager InteractiveObjectsManager { private get; set; }

        private InteractiveObjectID _interactiveObjectID;

        public override void Initialize(Assets.Scripts.QuestScenarios.Actions.ActivateReminder action)
        {
            base.Initialize(action);
            this._interactiveObjectID = action.InteractiveObjectIDToClick;
            this.InteractiveObjectsManager.SubscribeClickListener(this._interactiveObjectID, this.ConditionFullfiledHandler);
        }

        private void ConditionFullfiledHandler()
        {
            // The id and delegate must match those given to SubscribeClickListener, which is why
            // the id is kept in a field.
            this.InteractiveObjectsManager.UnsubscribeClickListener(this._interactiveObjectID, this.ConditionFullfiledHandler);
            this.RaiseConditionFullfiled();
            this.RuntimeTimer.Cancel(this.RaiseShowReminder);
        }
    }
}

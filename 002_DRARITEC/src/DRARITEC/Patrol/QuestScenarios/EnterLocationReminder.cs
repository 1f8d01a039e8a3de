/*
 * Completes when a teleport finishes at the Teleport value taken from the action's
 * LocationToEnter. It listens to ISceneManager.OnTeleportComplete until that happens.
 */
using DRARITEC.Patrol.QuestScenarios.Actions;
using DRARITEC.Patrol.SceneManagement;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios
{
    public class EnterLocationReminder : BaseReminder
    {
        [Dependency]
        public ISceneManager SceneManager { get; set; }

        /// <summary>
        /// Holds a Teleport value rather than a name, and each completed teleport is compared with
        /// it using ==.
        /// </summary>
        private Teleport _sceneNameToEnter;

        public override void Initialize(Assets.Scripts.QuestScenarios.Actions.ActivateReminder action)
        {
            base.Initialize(action);
            this._sceneNameToEnter = action.LocationToEnter;
            SceneManager.OnTeleportComplete += this.ConditionFullfiledHandler;
        }

        private void ConditionFullfiledHandler(Teleport tp)
        {
            if (_sceneNameToEnter == tp)
            {
                // Unsubscribed on the first match, so later teleports are no longer checked.
                this.SceneManager.OnTeleportComplete -= this.ConditionFullfiledHandler;
                this.RaiseConditionFullfiled();
                this.RuntimeTimer.Cancel(this.RaiseShowReminder);
            }
        }
    }
}

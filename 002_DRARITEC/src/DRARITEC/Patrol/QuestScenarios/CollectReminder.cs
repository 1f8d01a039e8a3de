/*
 * Completes when the character collects something of the configured CollectableType. It listens to
 * CharacterControl.CollectedCardSucccess from Initialize until a matching type arrives.
 */
using DRARITEC.Patrol.Collectables;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Interactivity.Character;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios
{
    public class CollectReminder : BaseReminder
    {
        [Dependency]
        public CharacterControl CharacterControl { private get; set; }

        private CollectableType _collectableType;

        public override void Initialize(Assets.Scripts.QuestScenarios.Actions.ActivateReminder action)
        {
            base.Initialize(action);
            this._collectableType = action.CollectableType;
            this.CharacterControl.CollectedCardSucccess += this.ConditionFullfiledHandler;
        }

        private void ConditionFullfiledHandler(CollectableType collectableType, string id, int stars)
        {
            // Only the type is compared; the collected id and star count are ignored, so any item
            // of that type completes it.
            if (this._collectableType == collectableType)
            {
                // Removing the handler before raising keeps the condition from firing again on a
                // later collection.
                this.CharacterControl.CollectedCardSucccess -= this.ConditionFullfiledHandler;
                this.RaiseConditionFullfiled();
                this.RuntimeTimer.Cancel(this.RaiseShowReminder);
            }
        }
    }
}

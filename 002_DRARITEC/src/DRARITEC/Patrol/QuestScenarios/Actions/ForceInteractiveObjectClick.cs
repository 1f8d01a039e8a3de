using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.QuestScenarios.Editor;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    /// <summary>
    /// PlayMaker action. Force interactive object click
    /// </summary>
    public sealed class ForceInteractiveObjectClick : ScenarioBaseAction
    {
        /// <summary>
        /// Interactive object id
        /// </summary>
        [FilteredEnum]
        public InteractiveObjectID InteractiveObjectID;

        /// <summary>
        /// Ignore interactive player distance
        /// </summary>
        public bool IgnoreDistance;

        [Dependency]
        public IInteractiveObjectsManager InteractiveObjectsManager { private get; set; }

        /// <summary>
        /// When IgnoreDistance is true, the click is forced even if the player is out of range of
        /// the object.
        /// </summary>
        public override void OnDerivedEnter()
        {
            InteractiveObjectsManager.ForceClick(InteractiveObjectID, IgnoreDistance);
            Finish();
        }
    }
}

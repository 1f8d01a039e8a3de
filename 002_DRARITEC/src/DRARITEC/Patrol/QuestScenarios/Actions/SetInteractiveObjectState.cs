using DRARITEC.Patrol.InteractiveObject;
using DRARITEC.Patrol.QuestScenarios.Editor;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    /// <summary>
    /// PlayMaker action. Set interactive object state
    /// </summary>
    public sealed class SetInteractiveObjectState : ScenarioBaseAction
    {
        /// <summary>
        /// Interactive object id
        /// </summary>
        [FilteredEnum]
        public InteractiveObjectID InteractiveObjectID;

        /// <summary>
        /// Set active? If yesw - make interactive and visible
        /// </summary>
        public bool SetActive;


        [Dependency]
        public IInteractiveObjectsManager InteractiveObjectsManager { private get; set; }

        /// <summary>
        /// A single flag makes the object both visible and interactive, or neither.
        /// </summary>
        public override void OnDerivedEnter()
        {
            InteractiveObjectsManager.SetIsVisible(InteractiveObjectID, SetActive);
            Finish();
        }
    }
}

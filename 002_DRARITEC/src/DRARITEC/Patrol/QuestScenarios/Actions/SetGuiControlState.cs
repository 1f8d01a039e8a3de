using DRARITEC.Patrol.UI;
using UnityDI;

namespace DRARITEC.Patrol.QuestScenarios.Actions
{
    /// <summary>
    /// PlayMaker action. Gui element must be existed at scene
    /// </summary>
    public sealed class SetGuiControlState : ScenarioBaseAction
    {
        /// <summary>
        /// Gui control id
        /// </summary>
        public GuiControlID GuiControlID;

        /// <summary>
        /// Gui control state
        /// </summary>
        public bool ControlState;

        [Dependency]
        public GuiControlsManager GuiControlsManager { get; set; }

        /// <summary>
        /// The control must already exist in the scene. The state change applies at once.
        /// </summary>
        public override void OnDerivedEnter()
        {
            GuiControlsManager.SetGuiControlState(GuiControlID, ControlState);
            Finish();
        }

        /// <summary>
        /// Calling Finish on exit is harmless, because Finish does nothing without an active state.
        /// </summary>
        public override void OnDerivedExit()
        {
            Finish();
        }
    }
}

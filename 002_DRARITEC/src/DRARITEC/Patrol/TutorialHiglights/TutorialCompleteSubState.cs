/*
 * Final attic customization sub-state: it only shows the closing tip and subscribes to nothing, so
 * Dispose has nothing to undo.
 */
using DRARITEC.Patrol.Tutorial;

namespace DRARITEC.Patrol.TutorialHiglights
{
    public class TutorialCompleteSubState : SubStateBase
    {
        public TutorialCompleteSubState()
        {
        }

        protected override void Start()
        {
            ShowHintWithComplete(TutorialMessage.AtticCustomizationEndTip);
        }

        public override void Dispose()
        {
        }
    }
}

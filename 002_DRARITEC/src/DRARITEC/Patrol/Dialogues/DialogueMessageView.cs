using UnityEngine;

namespace DRARITEC.Patrol.Dialogues
{
    public sealed class DialogueMessageView : MonoBehaviour
    {
        public UILabel Name;

        public UITexture Portrait;

        public UILabel MessageText;

        public TypewriterEffect Typewriter;

        public UIButton ContinueButton;
    }
}

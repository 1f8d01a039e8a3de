using UnityEngine;

namespace DRARITEC.Patrol.Dialogues
{
    public sealed class DialogueTooltipView : MonoBehaviour
    {
        public UILabel MessageText;

        public TypewriterEffect Typewriter;
    }
}

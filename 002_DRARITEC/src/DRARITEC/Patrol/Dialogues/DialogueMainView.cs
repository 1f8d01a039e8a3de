/*
 * Root view of the dialogue prefab; DialogueMediator reads its player, NPC and tooltip views after
 * instantiating it.
 */
using UnityEngine;

namespace DRARITEC.Patrol.Dialogues
{
    public sealed class DialogueMainView : MonoBehaviour
    {
        public DialogueMessageView PcMessageView;
        public DialogueMessageView NpcMessageView;
        public DialogueTooltipView TooltipView;
    }
}

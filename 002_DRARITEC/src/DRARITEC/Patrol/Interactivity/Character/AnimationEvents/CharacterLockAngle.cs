/*
 * While the animator state holding this behaviour is active, the PlayerAgent on the same object
 * stops updating its lockable angle; on exit that angle snaps to the latest unlocked value.
 */
using UnityEngine;

namespace DRARITEC.Patrol.Interactivity.Character.AnimationEvents
{
    public class CharacterLockAngle : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponent<PlayerAgent>().CanUpdateAngle = false;
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponent<PlayerAgent>().CanUpdateAngle = true;
        }
    }
}

/*
 * While the state runs, the PlayerAgent on the animator or its parents turns itself in Update
 * instead of taking the animator's root rotation, and it returns to root rotation on exit.
 */
using UnityEngine;

namespace DRARITEC.Patrol.Interactivity.Character.AnimationEvents
{
    public class RotationMode : StateMachineBehaviour
    {
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponentInParent<PlayerAgent>().RotateTransform = true;
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            animator.GetComponentInParent<PlayerAgent>().RotateTransform = false;
        }
    }
}

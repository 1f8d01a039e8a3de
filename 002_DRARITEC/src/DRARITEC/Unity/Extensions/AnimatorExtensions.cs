/*
 * Helpers that let a coroutine wait until an Animator settles in a named state.
 */
using System.Collections;
using UnityEngine;

namespace DRARITEC.Unity.Extensions

{
    public static class AnimatorExtensions
    {
        public static bool IsInState(this Animator animator, string stateName, int layerIndex = 0)
        {
            // Counts as reached only after any transition on the layer ends, so mid-blend frames
            // return false.
            return !animator.IsInTransition(layerIndex) && animator.GetCurrentAnimatorStateInfo(layerIndex).IsName(stateName);
        }

        public static IEnumerator WaitUntilStateIsReached(this Animator animator, string stateName, int layerIndex = 0)
        {
            while (!animator.IsInState(stateName, layerIndex)) yield return null;
        }
    }
}

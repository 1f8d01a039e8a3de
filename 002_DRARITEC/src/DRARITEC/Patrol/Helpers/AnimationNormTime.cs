/*
 * Each frame, sets the Animator float NormalizedTime to the fractional part of layer 0's current
 * state time; for example, 2.3 becomes 0.3.
 */
using UnityEngine;

namespace DRARITEC.Patrol.Helpers
{
    public class AnimationNormTime : MonoBehaviour
    {
        private Animator _animator;

        private void Awake()
        {
            _animator = GetComponent<Animator>();
        }

        private void Update()
        {
            var time = _animator.GetCurrentAnimatorStateInfo(0).normalizedTime;
            var norm = time - (int)time;
            _animator.SetFloat("NormalizedTime",norm);
        }
    }
}

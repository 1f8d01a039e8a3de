/*
 * Turns this object from its parent toward Target and fades its first child in while the target is
 * farther than _targetDistance and out once it is closer; with no Target, the child is hidden.
 */
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.Tutorial
{
    public class TutorialPointer:SceneObject
    {
        [Dependency]
        public Camera Camera { get; set; }
        public GameObject Target;

        [SerializeField]
        private float _fadeTime=1;
        [SerializeField]
        private float _targetDistance=5;

        private Transform _pointer;
        private float _alpha;

        public override void Awake()
        {
            base.Awake();
            // Child 0 is the rendered pointer that ApplyAlpha fades and toggles.
            _pointer = transform.GetChild(0);
        }


        public void Update()
        {
            if (Target==null)
            {
                _alpha = 0;
                ApplyAlpha();
                return;
            }

            var targetPosition = Target.transform.position;

            var distance = targetPosition - transform.position;
            // _fadeTime is a rate per second, so a value of 1 makes a full fade take one second.
            if (distance.sqrMagnitude< _targetDistance* _targetDistance)
                _alpha -= _fadeTime* Time.deltaTime; 
            else
                _alpha += _fadeTime * Time.deltaTime;

            _alpha = Mathf.Clamp(_alpha, 0, 1);

            ApplyAlpha();

            var heading = Camera.transform.position - transform.position;
            var direction = (targetPosition- transform.parent.position).normalized;

            // Uses the direction to the camera as the up hint, so the pointer's face turns toward
            // the view.
            transform.rotation = Quaternion.LookRotation(direction, heading.normalized);
        }

        private void ApplyAlpha()
        {
            if (_alpha<=0)
            {
                _pointer.gameObject.SetActive(false);
                return;
            }

            _pointer.gameObject.SetActive(true);
            // Renderer.materials returns this renderer's own material instances, so setting the
            // shader's _alpha float on each leaves the shared materials untouched.
            var materials = _pointer.GetComponent<Renderer>().materials;
            foreach (var mat in materials)
            {
                mat.SetFloat("_alpha", _alpha);
            }
        }
    }
}

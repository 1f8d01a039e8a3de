/*
 * When the assigned tap processor reports a tap, moves the injected camera from where it is to the
 * _direction transform's position over _timeTakenDuringLerp seconds, while turning it toward
 * _direction's rotation.
 */
using DRARITEC.Patrol.Interactivity.Character;
using UnityDI.SceneObjectBinding;
using UnityDI;
using UnityEngine;
using DRARITEC.Patrol.UserInput.TouchHandler;

namespace DRARITEC.Patrol.Cinematic
{
    public class ChangeCameraInVolume : SceneObject
    {
        [SerializeField]
        private Transform _direction;

        [SerializeField]
        private ActionTapProcessor _tapProcessor;

        private bool _isLerping;

        [SerializeField]
        private float _timeTakenDuringLerp = 4f;

        private float _timeStartedLerping;

        private Vector3 _startPosition;

        private Vector3 _endPosition;

        [Dependency]
        public CharacterControl CharacterControl
        {

            set;
            private get;
        }

        [Dependency]
        public Camera Camera
        {

            set;
            protected get;
        }

        public void Start()
        {

            _tapProcessor.OnTap += StartChangeCamera;

        }

        public void Destroy()
        {

            _tapProcessor.OnTap -= StartChangeCamera;

        }
            
            /// <summary>
            /// A tap during a move restarts it from the camera's current position.
            /// </summary>
            void StartChangeCamera(GameObject tap)
        {
            _isLerping = true;
            _timeStartedLerping = Time.time;
            _startPosition= Camera.transform.position;
            _endPosition = _direction.transform.position;

        }

        public void Update()
        {
            if (_isLerping)
            {

                float timeSinceStarted = Time.time - _timeStartedLerping;
                // With the default 4 s, for example, 2 s after the tap gives 0.5, the midpoint.
                // Vector3.Lerp clamps values above 1, so the last frame lands exactly on the end
                // position.
                float percentageComplete = timeSinceStarted / _timeTakenDuringLerp;

                Camera.transform.position = Vector3.Lerp( _startPosition, _endPosition, percentageComplete);
                // Each frame the rotation covers a deltaTime fraction of the remaining angle, so
                // it is usually not fully aligned when the move ends, and it stops turning at that
                // point.
                Camera.transform.rotation = Quaternion.Slerp(Camera.transform.rotation, _direction.rotation, Time.deltaTime);
                if (percentageComplete >= 1.0f)
                {
                    _isLerping = false;
                }

            }
        }
    }
}

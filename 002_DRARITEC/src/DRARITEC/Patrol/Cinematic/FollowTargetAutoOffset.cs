/*
 * Makes the camera follow the character at the offset it had when an agent first became known,
 * raised by the serialized offset.
 */
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Interactivity.Character;
using UnityDI.SceneObjectBinding;
using UnityDI;
using UnityEngine;
using UnityEngine.Assertions;

namespace DRARITEC.Patrol.Cinematic {
	public class FollowTargetAutoOffset : SceneObject
	{

        private Vector3 _offset;

        [SerializeField]
        private Vector3 offset = new Vector3(0.0f, 0.5f, 0.0f);

        [SerializeField, Range(1.0F, 20.0F)]
        private float _slowdownFactor = 8.0F;
        public bool AgentRegistered = false;

        [Dependency]
        public CharacterControl CharacterControl
        {

            set;
            private get;
        }

        [Dependency]
        public PlayerSpawnModel PlayerSpawnModel { get; private set; }
        

        void Update()
        {

            if (CharacterControl == null|| !CharacterControl.HasAnyAgentregistered)
            {
                return;

            }
            if (!AgentRegistered)
            {
                // For example, camera at (0,10,-10), character at the origin and the default
                // offset give _offset (0,10.5,-10). CameraManager clears AgentRegistered so that
                // the offset is captured again.
                _offset = transform.position-CharacterControl.CharWorldPosition+ offset;
                AgentRegistered = true;
            }

            Vector3 desired = CharacterControl.CharWorldPosition + _offset;

            // The interpolation factor is 25 times the frame time, so at 25 frames per second or
            // slower it reaches 1 and the camera snaps to the desired position.
            transform.position = Vector3.Slerp(transform.position, desired, Time.deltaTime*25);

        }

    }
}

using UnityEngine;

namespace UnityStandardAssets.Characters.ThirdPerson
{
    [RequireComponent(typeof (UnityEngine.NavMeshAgent))]
    [RequireComponent(typeof (ThirdPersonCharacter))]
    public class AICharacterControl : MonoBehaviour
    {
        public UnityEngine.NavMeshAgent agent { get; private set; }             // the navmesh agent required for the path finding
        public ThirdPersonCharacter character { get; private set; } // the character we are controlling
        public Transform target;                                    // target to aim for


        private void Start()
        {
            // get the components on the object we need ( should not be null due to require component so no need to check )
            agent = GetComponentInChildren<NavMeshAgent>();
            character = GetComponent<ThirdPersonCharacter>();

	        // The character turns itself through Move, so the agent must not rotate the transform.
	        agent.updateRotation = false;
	        agent.updatePosition = true;
        }


        private void Update()
        {
            // The destination is refreshed every frame so a moving target is followed. Without a
            // target the agent keeps its last destination.
            if (target != null)
                agent.SetDestination(target.position);

            // Beyond stopping distance the character walks along the agent's desired velocity.
            // Inside it, a zero move makes it stop.
            if (agent.remainingDistance > agent.stoppingDistance)
                character.Move(agent.desiredVelocity, false, false);
            else
                character.Move(Vector3.zero, false, false);
        }


        public void SetTarget(Transform target)
        {
            this.target = target;
        }
    }
}

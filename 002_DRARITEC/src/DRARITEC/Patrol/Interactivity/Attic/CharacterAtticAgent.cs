/*
 * Animator-side body of an attic character. Update triggers the point's animation within 0.25
 * units of CurrentPoi and turns the body toward the next path corner while it moves.
 * OnAnimatorMove applies root motion by snapping onto the nav mesh and feeds a smoothed vertical
 * trend to the animator.
 */
namespace DRARITEC.Patrol.Interactivity.Attic
{
	using UnityEngine;

	public class CharacterAtticAgent : MonoBehaviour
	{
		private CharacterAtticAI _characterAtticAi;

		private Animator _animator;
		
		private float _oldY;

		private int _verticalCounter;

		public void SetAnimationID(int id)
		{
			this._animator.SetInteger("AnimationID", id);
		}

		public void SetIfCanLeavePoi(bool ifCanLeavePoi)
		{
			this._animator.SetBool("CanLeavePoi", ifCanLeavePoi);
		}

		public void MoveTo(Vector3 destination)
		{
			this._animator.SetInteger("AnimationID", 999);
		}

		private void Awake()
		{
			this._animator = this.GetComponent<Animator>();
		}

		private void Start()
		{
			this._characterAtticAi = this.GetComponentInParent<CharacterAtticAI>();
		    this._oldY = this.transform.position.y;
		}

		private void Update()
		{
		    if (this._characterAtticAi.CurrentPoi != null)
			{
				var distance = Vector3.Distance(this.transform.position, this._characterAtticAi.CurrentPoi.transform.position);

				if (distance < 0.25f)
				{
					this._characterAtticAi.UpdateAnimationID();
				}

                if (this._animator.velocity.magnitude > 0)
                {
                    var rot = Quaternion.LookRotation(this.GetPoint() - this.transform.position);
                    // Slerp by deltaTime / 0.1 turns about a sixth of the way per frame at 60 fps.
                    this.transform.rotation = Quaternion.Slerp(this.transform.rotation, rot, Time.deltaTime / 0.1f);
                }
			}
		}

		private void OnAnimatorMove()
		{
			NavMeshHit hit;

            // Because this method exists, the script positions the body itself: the root position
            // moves to the nearest nav mesh point within 1 unit, and if none is found the body
            // stays put this frame.
            if (NavMesh.SamplePosition(this._animator.rootPosition, out hit, 1f, Layers.Navigation.LayerIndex))
			{
				var oldPosition = this.transform.position;
				this.transform.position = hit.position;

				if (this.transform.position == oldPosition && this._animator.GetInteger("AnimationID") == 999)
                {
			        var newPosition = new Vector3(this.transform.position.x, this.transform.position.y + 0.05f, this.transform.position.z);
				    this.transform.position = Vector3.Lerp(this.transform.position, newPosition, Time.deltaTime / 0.1f);
				}
			}
            
            var position = this.transform.position;
            var change = position.y - this._oldY;

            // The counter steps once per frame toward 8 while rising, toward -8 while falling by
            // more than 0.001, and back toward 0 otherwise, so three rising frames followed by
            // flat ones give 1, 2, 3, 2, 1, 0.
            if (change > 0.001f && this._verticalCounter < 8)
                this._verticalCounter++;
            else if (change < -0.001f && this._verticalCounter > -8)
                this._verticalCounter--;
            else if (this._verticalCounter > 0)
                this._verticalCounter--;
            else if (this._verticalCounter < 0)
                this._verticalCounter++;

            this._animator.SetFloat("VerticalMovement", this._verticalCounter);
            this._oldY = this.transform.position.y;
        }

		private Vector3 GetPoint()
		{
            NavMeshPath path = new NavMeshPath();

			NavMesh.CalculatePath(this.transform.position, this._characterAtticAi.CurrentPoi.transform.position, 1, path);

			if (path.corners.Length == 0)
			{
                return new Vector3(0, this.transform.position.y, 0);
			}

			// The first corner is the start position, so the second is used when there is one; the
			// height stays the body's own so the look rotation stays level.
			var skip = path.corners.Length <= 1 ? 0 : 1;
            return new Vector3(path.corners[skip].x, this.transform.position.y, path.corners[skip].z);
		}
	}
}

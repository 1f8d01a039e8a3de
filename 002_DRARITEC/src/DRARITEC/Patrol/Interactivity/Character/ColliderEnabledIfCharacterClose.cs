/*
 * Each frame enables this object's collider only while the character is within _dist. Squared
 * distances are compared, so the default 2 tests against 4. With no agent registered, the
 * character position reads as the origin.
 */
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.Interactivity.Character
{
	public class ColliderEnabledIfCharacterClose : SceneObject
	{
		[UnityDI.Dependency]
		public CharacterControl CharacterControl
		{
			private get;
			set;
		}

		[SerializeField]
		private float _dist = 2f;
		private Collider _collider;

		private void Start()
		{
			_collider = GetComponent<Collider>();
		}

		private void Update()
		{
			_collider.enabled = ((this.CharacterControl.CharWorldPosition - this.transform.position).sqrMagnitude < _dist*_dist);
		}
	}
}

/*
 * Eases an attic character onto a point of interest when it enters and turns it to the point's
 * exit rotation when it leaves, each only if enabled in the inspector. The exit point is cached in
 * Awake from the required PointOfInterest.
 */
namespace DRARITEC.Patrol.Interactivity.Attic.PoiSystem.PoiActions
{
	using global::System.Collections;
	using UnityEngine;

	[RequireComponent(typeof(PointOfInterest))]
	public class AtticCharacterAdjustment : MonoBehaviour
	{
		[SerializeField]
		private bool _adjustOnEnter = false;

		[SerializeField]
		private bool _adjustOnExit = false;

		[SerializeField]
		[Range(0.0f, 1.0f)]
		private float _onEnterAdjustmentTime = 0f;

		[SerializeField]
		[Range(0.0f, 1.0f)]
		private float _onExitAdjustmentTime = 0f;

		private Transform _exitPoint;

		private void Awake()
		{
			this._exitPoint = this.GetComponent<PointOfInterest>().ExitPoint;
		}

		public void AdjustOnEnter(CharacterAtticAgent character)
		{
			if (this._adjustOnEnter)
			{
				StartCoroutine(Adjust(character.transform, this.transform, this._onEnterAdjustmentTime));
			}
		}

		public void AdjustOnExit(CharacterAtticAgent character)
		{
			if (this._adjustOnExit)
			{
				if (this._exitPoint != null)
				{
					character.transform.rotation = this._exitPoint.transform.rotation;
				}
				else
				{
					Debug.LogError("Requested exit point is null!");
				}
			}
		}

		/// <summary>
		/// Moves the character's position from its start to the destination over adjustmentTime
		/// seconds, one step per frame. With a time of 0 the loop never runs and nothing moves, and
		/// the coroutine stops if this object is deactivated.
		/// </summary>
		private IEnumerator Adjust(Transform character, Transform destination, float adjustmentTime)
		{
			float time = 0f;

			Vector3 fromPosition = character.position;
			Quaternion fromRotation = character.rotation;

			while (time < adjustmentTime)
			{
				time += Time.deltaTime;
				character.position = Vector3.Lerp(fromPosition,	destination.position, time / adjustmentTime);
				character.rotation = Quaternion.Slerp(fromRotation, destination.rotation, time / this._onEnterAdjustmentTime);
				yield return null;
			}
		}
	}
}

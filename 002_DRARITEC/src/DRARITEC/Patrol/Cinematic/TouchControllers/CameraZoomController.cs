/*
 * Zooms a camera along world z between the bounds' near and far distances. A two-finger pinch maps
 * finger spread onto that range. After the pinch, Update keeps moving the camera by its last
 * per-frame z change, reduced by _attenuation, and clamps it to the range.
 */
using DG.Tweening;
using DRARITEC.Unity.Extensions;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Cinematic.TouchControllers
{
	[RequireComponent(typeof(UnityEngine.Camera))]
	public class CameraZoomController : CameraTouchController, IDependent
	{
		private float _deltaZPosition;
		private float _previouslyZPosition;
		private bool _zoomAction;
		private Tweener _tweener;
		private float _previouslyTouchDistance;
		private float _lerpCameraPosition;
		private float? _startSize;
		private float _deltaSize01;
		public AnimationCurve Curve = new AnimationCurve(
			new Keyframe(0, 0),
			new Keyframe(0.5f, 0.5f, 2, 2),
			new Keyframe(1, 1)
		);

		public RelaxState RelaxState { private get; set; }

		public float RelaxTarget => RelaxState == RelaxState.Far ? Bounds.Distance.Far : Bounds.Distance.Near;

		private float Distance
		{
			get { return _camera.transform.position.z; }
			set { _camera.transform.SetWorldZ(value); }
		}

		[SerializeField] private float _speed = 3f;
		[SerializeField] private float _maxPinchSize = 120f;
		[SerializeField] private float _percentToMove = 0.5f;
		[SerializeField] private float _attenuation = 0.89f;


		public void ZoomFar()
		{
			DOTween.To(x => { Distance = x; }, transform.position.z, Bounds.Distance.Far, 0.5f);
		}

		public void Update()
		{
			if (Bounds == null)
			{
				return;
			}

			_deltaZPosition = transform.position.z - _previouslyZPosition;

			// On the frame the second finger lifts, the previous z is kept, so the next delta
			// still holds the last pinch step and the glide starts from it instead of from zero.
			if (!(Input.touchCount == 2 && Input.GetTouch(1).phase == TouchPhase.Ended))
			{
				_previouslyZPosition = transform.position.z;
			}

			if (Input.touchCount == 2)
			{
				Zoom(Input.GetTouch(0), Input.GetTouch(1));
			}
			else
			{
				// Each move becomes the next frame's delta, so the steps shrink geometrically: a
				// last step of 1 gives 0.89, then about 0.79 and 0.70.
				Distance += _deltaZPosition * _attenuation;
				Distance = Mathf.Clamp(Distance, Bounds.Distance.Near, Bounds.Distance.Far);
			}
		}


		public void OnInjected()
		{
			// Starts midway: Near 10 and Far 30 give z 20.
			Distance = Mathf.Lerp(Bounds.Distance.Near, Bounds.Distance.Far, 0.5f);
			_previouslyZPosition = transform.position.z;
		}

		public void Zoom(Touch first, Touch second)
		{
			switch (second.phase)
			{
				case TouchPhase.Began:
					_previouslyTouchDistance = Vector2.Distance(first.position, second.position);
					// Normalized position in the range: Near 10, Far 30 and z 20 give 0.5.
					_lerpCameraPosition = (Distance - Bounds.Distance.Near) / (Bounds.Distance.Far - Bounds.Distance.Near);
					break;

				case TouchPhase.Moved:
					// Spreading the fingers lowers the value toward Near: 100 pixels at speed 3 on
					// a 1000-pixel screen subtracts 0.3. Only its use is clamped, so any overshoot
					// must be pinched back first.
					_lerpCameraPosition -=
						(Vector2.Distance(first.position, second.position) - _previouslyTouchDistance) * _speed / Screen.height;
					Distance = Mathf.Lerp(Bounds.Distance.Near, Bounds.Distance.Far, Mathf.Clamp01(_lerpCameraPosition));
					_previouslyTouchDistance = Vector2.Distance(first.position, second.position);
					break;

				case TouchPhase.Ended:
					Debug.Log("END!");
					break;
			}
		}
	}
}

/*
 * TransformDefenition is one key pose (local position, Euler rotation and scale) for the arrow's
 * child. HelpArrowView instantiates the arrow prefab on injection and follows HelpArrowController:
 * each OnEnableChanged copies the show flag and target, and while the arrow is shown, Update turns
 * it level toward the target, eases it to a point _distanceFromPlayer along the heading from the
 * pivot, and hides it near the target. The child's pose blends between the key poses according to
 * how the arrow lines up with the camera.
 */
using System;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.Tutorial.ArrowPointer
{
	[Serializable]
	public class TransformDefenition
	{
		public Vector3 Position;
		public Vector3 Rotation;
		public Vector3 Size;
	}
    
	public class HelpArrowView : SceneObject, IDependent
	{
		/// <summary>
		/// Key poses 0, 1 and 2 apply at dot products 1, 0 and -1 (see _angles); with fewer than
		/// three entries, no blending happens.
		/// </summary>
		[SerializeField]
		private TransformDefenition[] _transformDefenitions;
	    
		[SerializeField]
		private Transform _rotateAxelPointer;
		
	    [SerializeField]
		private GameObject _arrowPrefab;
		
		private Transform _arrowInstanced;
		private Transform _arrowChild;

        private bool _calculateAim;

		private Vector3 _targetWorldPos;

		private Camera _mainCamera;

		private readonly float _distanceForNearFade = 6f;
		private readonly float _accelerationForSlerp = 70f;

		[SerializeField]
		private float _distanceFromPlayer = 3; 

		private readonly float[] _angles = new[] {1f, 0f, -1f};

		public float smoothTime = 0.07F;
		private Vector3 velocity = Vector3.zero;

		[Dependency]
		public IHelpArrowController HelpArrowController { get; set; }
		
		[Dependency]
		public Camera Camera { get; private set; }

		public void OnInjected()
		{
            _arrowInstanced = Instantiate(_arrowPrefab).transform;
            // GetComponentsInChildren includes the root itself first, so index 1 is the first
            // child transform, and the prefab needs at least one child.
            _arrowChild = _arrowInstanced.GetComponentsInChildren<Transform>()[1];
            
            HelpArrowController.OnEnableChanged += OnEnableChanged;

            OnEnableChanged();
		}

		public void OnDispose()
		{
            CleanUp();
		}

        private void OnEnableChanged()
        {
            _calculateAim = HelpArrowController.IsArrowEnabled;
            if (_arrowInstanced != null && _arrowInstanced.gameObject != null)
            {
                _arrowInstanced.gameObject.SetActive(_calculateAim);
            }

            // The target is only copied on these events, so it stays fixed between them, and the
            // arrow snaps back to the pivot on each one.
            _targetWorldPos = HelpArrowController.ArrowTarget;
            if (_arrowInstanced != null)
            {
                _arrowInstanced.position = _rotateAxelPointer.position;
            }
        }

        private void Update ()
		{
			if (!_calculateAim) { return; }
			
			if ((_mainCamera == null) || _mainCamera.transform == null)
			{
				_mainCamera = Camera;
			}

			Vector3 heading = _targetWorldPos - _rotateAxelPointer.position;

			var pointPos = _targetWorldPos;
			pointPos.y = _arrowInstanced.transform.position.y;

			_arrowInstanced.LookAt(pointPos);
			_arrowInstanced.position = Vector3.SmoothDamp(_arrowInstanced.position, _rotateAxelPointer.position + heading.normalized * _distanceFromPlayer, ref velocity, smoothTime);

			// This compares squared distance, so the arrow hides once the target is within about
			// 2.45 units (the square root of 6) of the pivot.
			_arrowInstanced.gameObject.SetActive(heading.sqrMagnitude > _distanceForNearFade);//ВАЖНО ЧТОБЫ _distanceForNearFade было больше _distanceFromPlayer!
    
			Debug.DrawRay(_mainCamera.transform.position, Vector3.ProjectOnPlane(-_arrowChild.right, Vector3.up), Color.blue);
			Debug.DrawRay(_mainCamera.transform.position, Vector3.ProjectOnPlane(_mainCamera.transform.forward, Vector3.up), Color.red);

			// Horizontal alignment of the arrow (the child's -right) with the camera's view: 1
			// when they face the same way, -1 when they are opposite.
			SetChildArrow(Vector3.Dot(Vector3.ProjectOnPlane(-_arrowChild.right, Vector3.up),
				Vector3.ProjectOnPlane(_mainCamera.transform.forward, Vector3.up) ));

		}

		private void SetChildArrow(float dotProduct)
		{
			if (_transformDefenitions.Length < 3)
			{
				return;
			}

			for (var i = 0; i < 2; i++)
			{
				// The intervals are open: 0.25 falls in the first segment, and InverseLerp(1, 0,
				// 0.25) = 0.75, so the pose sits 75% of the way from key 0 to key 1; a value of
				// exactly 1, 0 or -1 leaves the pose unchanged.
				if (_angles[i] > dotProduct && dotProduct > _angles[i + 1])
				{
					_arrowChild.localPosition = Vector3.Lerp(_transformDefenitions[i].Position, _transformDefenitions[i + 1].Position,
                        Mathf.InverseLerp(_angles[i], _angles[i + 1], dotProduct));

					_arrowChild.localRotation = Quaternion.Euler(Vector3.Lerp(_transformDefenitions[i].Rotation, _transformDefenitions[i + 1].Rotation,
                        Mathf.InverseLerp(_angles[i], _angles[i + 1], dotProduct)));

					_arrowChild.localScale = Vector3.Lerp(_transformDefenitions[i].Size, _transformDefenitions[i + 1].Size,
                        Mathf.InverseLerp(_angles[i], _angles[i + 1], dotProduct));
					break;
				}
			}
		}

		private void OnDrawGizmos()
		{
		}

		private void OnDestroy()
		{
			CleanUp();
		}

        private void CleanUp()
        {
            // Runs from both OnDispose and OnDestroy; on a second pass the destroyed instance
            // compares as null, and removing the handler again does nothing.
            if (_arrowInstanced != null && _arrowInstanced.gameObject)
            {
                Destroy(_arrowInstanced.gameObject);
            }

            HelpArrowController.OnEnableChanged -= OnEnableChanged;
        }
	}
}

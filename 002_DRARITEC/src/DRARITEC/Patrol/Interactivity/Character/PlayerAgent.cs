/*
 * Drives the player character from direction input through the animator and the navmesh.
 * MoveDirection stores a direction. Update derives the signed turn angle toward it and feeds that
 * angle, with the forward amount, to the animator. OnAnimatorMove applies the animator's root
 * motion clamped onto the navmesh. Animation state behaviours toggle CanUpdateAngle and
 * RotateTransform to freeze the lockable angle or to let Update turn the transform directly.
 */
using System;
using DRARITEC.Patrol.UI;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;
using DG.Tweening;

namespace DRARITEC.Patrol.Interactivity.Character
{
	public class PlayerAgent : SceneObject, IPlayerAgent
	{
		private const float RotationSpeedMultiplier = 15f;
		
		[UnityDI.Dependency]
		public Camera Camera { get; set; }

		public bool RotateTransform { get; set; }
		
		[SerializeField]
		private PlantsProgressView _plantsProgressView;

		private Vector3 _target;
		private Vector3 _moveTargetVector; 
		
		private Vector3 cache;
		private Vector3 normal;
		public bool pause;

		public event Action Moved = () => { };
		public event Action Stopped = () => { };
		public event Action CutPlantProgressComplete = () => { };
		

		private Animator _animator;
		private bool _canUpdateAngle;
		
		private float _lockableAngle;
		private float _nonLockableAngle;

		private float _forwardAmount;
		private Camera _camera;

		public bool CanUpdateAngle
		{
			// Turning it back on copies the latest unlocked angle, so the lockable one does not
			// stay stale.
			private get { return _canUpdateAngle; }
			set
			{
				_canUpdateAngle = value;

				if (_canUpdateAngle == true)
					_lockableAngle = _nonLockableAngle;
			}
		}

		public void MoveDirection(Vector2 dir)
		{
			// Also raises Moved, so a press or drag that calls both this and Move(true) raises it
			// twice.
			_moveTargetVector= new Vector3(dir.x, 0, dir.y);
			_target = transform.position + _moveTargetVector * 3f;

			Moved();
		}

		public void Move(bool move)
		{
			_forwardAmount = move ? 1 : 0;
			UpdateAnimator();

			if (move)
				Moved();
			else
				Stopped();
		}

		public void ShowCutPlantProgress()
		{
			_plantsProgressView.gameObject.SetActive(true);
		}

		public Vector3 CurrentWorldPosition
		{
			get { return (transform != null) ? transform.position : Vector3.zero; }
			set
			{
				if (transform != null)
					transform.position = value;
			}
		}

		private void UpdateAngle(float angle)
		{
			_nonLockableAngle = angle;

			if (CanUpdateAngle)
				_lockableAngle = angle;
		}

		private void UpdateAnimator()
		{
			_animator.SetFloat("Forward", _forwardAmount);
			_animator.SetFloat("LockableAngle", _lockableAngle);
			_animator.SetFloat("NonLockableAngle", _nonLockableAngle);
		}

		public float CameraYRotation
		{
			get
			{
				// The injected camera is cached on first read; with none, a yaw of 0 is used.
				if (_camera == null)
					_camera = Camera;

				if (_camera == null || _camera.transform == null)
					return 0;

				return _camera.transform.rotation.eulerAngles.y;
			}
		}

		void Start()
		{
			_animator = GetComponent<Animator>();
			_plantsProgressView.CutProgressComplete += OnCutProgressComplete;
			CanUpdateAngle = true;  
			_forwardAmount = 0;
			UpdateAnimator();

		}

		private void OnDestroy()
		{
			_plantsProgressView.CutProgressComplete -= OnCutProgressComplete;
		}

		void OnAnimatorMove()
		{
			NavMeshHit hit;

			// If the straight navmesh path from the current position to the root-motion position
			// is blocked, the character is placed near the hit point. That point is pushed along
			// the hit normal by 0.2 times the attempted step and resnapped within 4 units.
			// Otherwise the root position itself is snapped within 4 units. If sampling fails, the
			// position stays as it was.
			if (NavMesh.Raycast(transform.position, _animator.rootPosition, out hit, NavMesh.AllAreas))
			{
				if (hit.position != transform.position)
				{
					cache = hit.position;
					normal = hit.normal;

					if (NavMesh.SamplePosition(cache + normal * 0.2f * Vector3.Distance(transform.position, _animator.rootPosition), out hit, 4f, Layers.Navigation.LayerIndex))
					{
						transform.position = hit.position;
					}
				}
			}
			else
			{
				if (NavMesh.SamplePosition(_animator.rootPosition, out hit, 4f, Layers.Navigation.LayerIndex))
				{
					transform.position = hit.position;
				}
			}

			// Root rotation is used unless RotationMode is active, in which case Update sets the
			// rotation.
			if(!RotateTransform)
				transform.rotation = _animator.rootRotation;
		}

		void Update()
		{
			// Recomputed every frame so the target stays 3 units ahead of the moving character.
			_target = transform.position + _moveTargetVector * 3f;
			Quaternion targetRotation;

			if (_target - transform.position == Vector3.zero)
				targetRotation = transform.rotation;
			else
				 targetRotation = Quaternion.LookRotation(_target - transform.position);

			// DeltaAngle gives the signed shortest turn in the range -180 to 180; facing yaw 350
			// with a target of 10 gives 20.
			UpdateAngle(Mathf.DeltaAngle(transform.rotation.eulerAngles.y, targetRotation.eulerAngles.y));
			UpdateAnimator();

			if (RotateTransform)
			{
				// The lerp factor is deltaTime times 15, about 0.25 per frame at 60 fps; pitch and
				// roll are then zeroed.
				transform.rotation = Quaternion.Lerp(transform.rotation, targetRotation, Time.deltaTime * RotationSpeedMultiplier);
				transform.eulerAngles = new Vector3(0, transform.rotation.eulerAngles.y, 0);
			}
		}


		private void OnCutProgressComplete()
		{
			CutPlantProgressComplete();
		}


		void OnDrawGizmos()
		{
			Gizmos.color = Color.red;
			Gizmos.DrawCube(_target, Vector3.one*0.2f);
			Gizmos.color = Color.green;
			Gizmos.DrawCube(_moveTargetVector + transform.position, Vector3.one * 0.2f);
		}
	}
}

/*
 * Moves an attic character between points of interest. OnInjected spawns this type's character
 * prefab under this object. NextPoi takes the next point from the controller, marks the agent on
 * it and resets the stay timer. Update counts that timer down and, when it expires, either lets
 * the animator leave the point or rolls a new wait.
 */
namespace DRARITEC.Patrol.Interactivity.Attic
{
	using UnityEngine;
	using DRARITEC.Patrol.Interactivity.Character;
	using DRARITEC.Patrol.Interactivity.Attic.PoiSystem;
	using DRARITEC.Patrol.Data.Models;

	public class CharacterAtticAI : UnityDI.SceneObjectBinding.SceneObject, UnityDI.IDependent
	{
		[SerializeField]
		private CharacterType _characterType;

		private CharacterAtticAgent _characterAtticAgent;

		private PointOfInterest _currentPoi;

		private float _timer;

		[UnityDI.Dependency]
		public DRARITEC.Patrol.System.PrefabsProvider PrefabsProvider
		{
			private get;
			set;
		}

		[UnityDI.Dependency]
		public PointOfInterestController PoiController
		{
			private get;
			set;
		}

		[UnityDI.Dependency]
		public PlayerModel PlayerModel
		{
			get;
			set;
		}

		public PointOfInterest CurrentPoi
		{
			get { return this._currentPoi; }
		}

		public void OnInjected()
		{
			GameObject go = Instantiate(PlayerModel.GetCharacterPrefab(this._characterType, CharacterPlace.Attic)) as GameObject;
			go.transform.parent = this.transform;
			go.transform.localPosition = Vector3.zero;
			go.transform.localRotation = Quaternion.identity;

			this._characterAtticAgent = this.GetComponentInChildren<CharacterAtticAgent>();
			this._timer = 1f;
		}

		public void UpdateAnimationID()
		{
			if (this._currentPoi != null)
			{
				this._characterAtticAgent.SetAnimationID((int)this._currentPoi.Type);
			}
		}

		public void NextPoi()
		{
			if (this._currentPoi != null)
			{
				PointOfInterest newPoi = this.PoiController.NextPointOfInterest(this._characterType);
				if (newPoi != null)
				{
					// The old point is released only when a replacement exists; otherwise the
					// character keeps its current point.
					this._currentPoi.Character = null;
					this._currentPoi = newPoi;
				}
			}
			else
			{
				PointOfInterest newPoi = this.PoiController.NextPointOfInterest(this._characterType);
				if (newPoi != null)
				{
					this._currentPoi = this.PoiController.NextPointOfInterest(this._characterType);
				}
			}

			this._currentPoi.Character = this._characterAtticAgent;

			this._characterAtticAgent.MoveTo(this._currentPoi.transform.position);
			// The stay time is drawn between the point's TimerMin and TimerMax, and CanLeavePoi is
			// cleared so the animator stays until Update allows leaving.
			this._timer = UnityEngine.Random.Range(this.CurrentPoi.TimerMin, this.CurrentPoi.TimerMax);
			this._characterAtticAgent.SetIfCanLeavePoi(false);
		}

		private void Update()
		{
			if (this._characterAtticAgent != null)
			{
				this._timer -= Time.deltaTime;

				if (this._timer < 0f)
				{
					// Random.Range with ints excludes 100 and yields 0 to 99, so a LeavePercentage
					// of 30 passes about 30% of the time. With no point, leaving is allowed at
					// once, and once allowed the flag is set again each frame.
					if (this.CurrentPoi == null || UnityEngine.Random.Range(0, 100) < this.CurrentPoi.LeavePercentage)
					{
						this._characterAtticAgent.SetIfCanLeavePoi(true);
					}
					else
					{
						this._timer = UnityEngine.Random.Range(this.CurrentPoi.TimerMin, this.CurrentPoi.TimerMax);
					}
				}
			}
		}

		private void OnDrawGizmos()
		{
			Gizmos.color = Color.black;
			Gizmos.DrawSphere(this.transform.position, 0.1f);
		}
	}
}

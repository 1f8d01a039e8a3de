/*
 * An animation event that plays a named FXContainer entry at one or more mount points and stops it
 * on leave. Slot 0 is held in _mountPoint, and further slots sit in _mountPoints, which is resized
 * to the entry's mount count whenever a slot above 0 is read or written. Play copies _mountPoint
 * into slot 0 and hands the whole array to the container. Stop only reaches the container while a
 * play is in progress.
 */
using System;
using UnityEngine;

namespace DRARITEC.Animation
{
	[Serializable]
	public class CompositeFXEvent : IAnimationEvent
	{
		[SerializeField]
		private GameObject _mountPoint;
		private bool _playing;
		
		[SerializeField]
		private float _timeToPlay = 1f;
		
		[SerializeField]
		private float _timeToStop = -1f;
		public FXContainer FXContainer;
		
		[SerializeField]
		private string _animationName = string.Empty;
		
		[SerializeField]
		private string _fxName = string.Empty;
		
		[SerializeField]
		private GameObject[] _mountPoints = new GameObject[1];
		
		public float TimeToPlay {
			get { return this._timeToPlay; }
			set { this._timeToPlay = value; }
		}
		
		public float TimeToStop {
			get { return this._timeToStop; }
			set { this._timeToStop = value; }
		}
		
		public string AnimationName {
			get { return this._animationName; }
			set { this._animationName = value; }
		}
		
		public string FXName {
			get { return this._fxName; }
			set { this._fxName = value; }
		}

		public GameObject MountPoint {
			get { return this._mountPoint; }
			set { this._mountPoint = value; }
		}

		public int MountPointsCount
		{
			// Without a container, only the single _mountPoint counts.
			get { return this.FXContainer != null ? this.FXContainer.GetMountPointsCount(this._fxName) : 1; }
		}

		public GameObject GetMountPoint( int idx )
		{
			if (idx == 0)
				return this._mountPoint;
			// Array.Resize keeps existing elements and pads or truncates; for example, a length-1
			// array becomes [old, null] for an entry whose prefab reports two mount points.
			if (this._mountPoints.Length != this.MountPointsCount)
				Array.Resize(ref this._mountPoints, this.MountPointsCount);
			return this._mountPoints[idx];
		}
		
		public void SetMountPoint( int idx, GameObject obj )
		{
			if (idx == 0)
				this._mountPoint = obj;
			else
			{
				if (this._mountPoints.Length != this.MountPointsCount)
					Array.Resize(ref this._mountPoints, this.MountPointsCount);
				this._mountPoints[idx] = obj;
			}
		}
		
		public void Enter() {}

		public void Play()
		{
			this._mountPoints[0] = this._mountPoint;
			this.FXContainer.Play(this._fxName, this._mountPoints);
			this._playing = true;
		}

		public void Stop()
		{			
			if (this._playing)
			{
				this.FXContainer.Stop(this._fxName);
				this._playing = false;
			}
		}
		
		public void Leave()
		{
			this.Stop();
		}
	}
}

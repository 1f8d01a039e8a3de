/*
 * Stretches, rotates and moves a mesh each frame so that its authored segment from PointBgn to
 * PointEnd spans the first two mount objects. Start caches that segment scaled by the original
 * local scale. LateUpdate feeds the two mount positions to Stretch, and OnRenderObject can refresh
 * ViewDir from the rendering camera for the next frame. Mount indexes used by FXContainer count
 * only the entries not marked UserDefined.
 */
using System;
using UnityEngine;

namespace DRARITEC.Animation
{
	public class StretchFX : MonoBehaviour, IMountableFX 
	{
		public Vector3 StretchDir = new Vector3( 1, 0, 0 );
		public Vector3 ViewDir = new Vector3( 0, 0, 1 );
		public Vector3 PointBgn;
		public Vector3 PointEnd;
		public bool AutoStretchDir;
		public bool ViewDirByCamera;

		[Serializable]
		public class MountObject
		{
			public Transform Object;
			public bool UserDefined;
		}
		public MountObject[] MountObjects = new[]{ new MountObject(), new MountObject() };

		public int MountPointsCount
		{
			get
			{
				var cnt = 0;
				foreach( var mo in this.MountObjects )
					cnt += mo.UserDefined ? 0 : 1;
				return cnt;
			}
		}
		
		public void SetMountPoint( int idx, Transform obj )
		{
			// Only non-user-defined entries consume an index: with [UserDefined, auto, auto],
			// index 0 lands on the second entry and index 1 on the third.
			foreach( var mo in this.MountObjects )
			{
				if (!mo.UserDefined)
					--idx;
				if (idx == -1)
				{
					mo.Object = obj;
					break;
				}
			}

			if (idx >= 0)
				throw new ArgumentOutOfRangeException("Index of mount points for '" + this.gameObject.name + "' is out of range");
		}

		public Transform GetMountPoint( int idx )
		{
			foreach( var mo in this.MountObjects )
			{
				if (!mo.UserDefined)
					--idx;
				if (idx == -1)
					return mo.Object;
			}
			throw new ArgumentOutOfRangeException("Index of mount points for '" + this.gameObject.name + "' is out of range");
		}
		
		private Vector3 _bgn;
		private Vector3 _end;
		private Vector3 _segmentDir;
		private float _segmentLen;
		private Vector3 _origScale;
		private Vector3 _stretchDir;
		
		void Start()
		{
			this._origScale = this.transform.localScale;
			this._bgn = Vector3.Scale( this.PointBgn, this._origScale );
			this._end = Vector3.Scale( this.PointEnd, this._origScale );
			this._segmentDir = (this._end - this._bgn).normalized;
			this._segmentLen = (this._end - this._bgn).magnitude;
			this._stretchDir = this.AutoStretchDir ? this._segmentDir : this.StretchDir.normalized;
		}
		
		void LateUpdate()
		{
			var obj0 = this.MountObjects[0].Object;
			var obj1 = this.MountObjects[1].Object;
			if (obj0 != null && obj1 != null)
				this.Stretch( obj0.position, obj1.position );
		}
		
		void Stretch( Vector3 from, Vector3 to )
		{
			// precalc
			var toMinusFrom     = to - from;
			var stretchDirLen   = this._segmentDir * this._segmentLen;
			
			// calc K
			var kmag            = Vector3.Dot( this._segmentDir, this._stretchDir );
			var mtargev         = toMinusFrom.sqrMagnitude;
			var lengthSqr       = this._segmentLen * this._segmentLen;
			// Solves |segment + t·stretchDir| = |to − from| for t. For example, with stretchDir
			// along a segment of length 2 and a target 5 away, sq is 5 and extraLength adds 3. A
			// negative discriminant is clamped to zero so the square root stays defined.
			var temp            = lengthSqr * ( kmag * kmag - 1.0f ) + mtargev;
			var sq              = Mathf.Sqrt( Mathf.Max(temp, 0.0f) );
			var extraLength     = this._stretchDir * ( sq - this._segmentLen * kmag );

			// calc unit mesh stretched vectors
			var p0newlen        = stretchDirLen + extraLength;
			// Each axis's scale is the new length over the original length; axes where the segment
			// has no extent keep a scale of 1.
			var stretchScaleXYZ = new Vector3(
				Mathf.Abs(stretchDirLen.x) > Mathf.Epsilon ? p0newlen.x / stretchDirLen.x : 1.0f,
				Mathf.Abs(stretchDirLen.y) > Mathf.Epsilon ? p0newlen.y / stretchDirLen.y : 1.0f,
				Mathf.Abs(stretchDirLen.z) > Mathf.Epsilon ? p0newlen.z / stretchDirLen.z : 1.0f
			);
			
			// stretched quad plane local space rotation
			var stretchUp       = Vector3.Cross( p0newlen, Vector3.Cross(Vector3.up, p0newlen).normalized );
			var invRotation     = Quaternion.Inverse( Quaternion.LookRotation( p0newlen, stretchUp ) );
			var lookTarget      = Quaternion.LookRotation( toMinusFrom, Vector3.Cross(toMinusFrom, this.ViewDir).normalized );

			// invRotation undoes the stretched segment's own orientation, and lookTarget points it
			// along to − from with its up kept perpendicular to ViewDir. Rotation is set first
			// because the position below depends on it.
			this.transform.rotation	= lookTarget * invRotation;

			this.transform.position = from - this.transform.rotation * Vector3.Scale( this._bgn, stretchScaleXYZ );
			this.transform.localScale = Vector3.Scale( this._origScale, stretchScaleXYZ );
		}
		
		void OnRenderObject()
		{
			if (this.ViewDirByCamera)
			{
				var camera = Camera.current;
				if (camera != null && (camera.cullingMask & (1 << this.gameObject.layer)) != 0)
					this.ViewDir = Camera.current.transform.forward;
			}
		}
	}
}

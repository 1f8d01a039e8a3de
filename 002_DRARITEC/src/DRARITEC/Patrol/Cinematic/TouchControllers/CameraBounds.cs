/*
 * Defines a rectangle around this object's position that limits where the scroll camera may look,
 * plus the near and far zoom distances and a vertical axis the camera turns toward. The scroll and
 * zoom controllers read Bounds, Distance and AxisOfRotation. In the editor, gizmos draw the edges
 * and rotation axis, tilted to counter the main camera's pitch.
 */
using UnityEngine;

namespace DRARITEC.Patrol.Cinematic.TouchControllers
{
	public class CameraBounds : MonoBehaviour
	{

		[SerializeField]
		private float _left = -1f;
		[SerializeField]
		private float _right = 1f;
		[SerializeField]
		private float _up = 1f;
		[SerializeField]
		private float _down = -1f;
		[SerializeField]
		private DistanceBounds _distance;
		[SerializeField]
		private Vector2 _axisOfRotation;

		[SerializeField] public Vector3 CameraPosition;
		[SerializeField] public Quaternion CameraRotation;
		
		/// <summary>
		/// The offsets apply to world x and y only, ignoring rotation; at position (10, 5) the
		/// defaults give a rect from (9, 4) to (11, 6).
		/// </summary>
		public Rect Bounds 
		{
			get 
			{
				Vector3 pos = transform.position;
				return Rect.MinMaxRect(pos.x + _left, pos.y + _down, pos.x + _right, pos.y + _up);
			}
		}

		public DistanceBounds Distance
		{
			get { return _distance; }
		}

		public Vector2 AxisOfRotation
		{
			get { return _axisOfRotation; }
		}

		private Vector3 _pointLeft;
		private Vector3 _pointRight;
		private Vector3 _pointTop;
		private Vector3 _pointBottom;

		private void OnDrawGizmos()
		{
			if (Camera.main != null)
			{
				// Runs whenever gizmos draw and writes the transform's own rotation, not only the
				// drawing.
				transform.eulerAngles = new Vector3(-Camera.main.transform.eulerAngles.x, 0, 0);
			}
			

			Gizmos.color = Color.red;
			_pointLeft = transform.TransformPoint(_left * Vector3.right);
			_pointRight = transform.TransformPoint(_right * Vector3.right);
			_pointTop = transform.TransformPoint((_up + 0.25f) * Vector3.up);
			_pointBottom = transform.TransformPoint(_down * Vector3.up);

			Gizmos.DrawSphere(_pointLeft, 0.25f);
			Gizmos.DrawSphere(_pointRight, 0.25f);
			Gizmos.DrawSphere(_pointTop, 0.25f);
			Gizmos.DrawSphere(_pointBottom, 0.25f);

			Gizmos.color = Color.yellow;
			Gizmos.DrawRay(_pointTop, transform.right * _left);
			Gizmos.DrawRay(_pointTop, transform.right * _right);
			Gizmos.DrawRay(_pointBottom, transform.right * _left);
			Gizmos.DrawRay(_pointBottom, transform.right * _right);

			Gizmos.DrawRay(_pointLeft, transform.up * _up);
			Gizmos.DrawRay(_pointRight, transform.up * _up);
			Gizmos.DrawRay(_pointLeft, transform.up * _down);
			Gizmos.DrawRay(_pointRight, transform.up * _down);

			Gizmos.color = Color.blue;
			// The axis is a point in the x-z plane, with its y used as z; the line spans world y
			// from -20 to 20.
			Gizmos.DrawLine(new Vector3(_axisOfRotation.x, -20, _axisOfRotation.y), new Vector3(_axisOfRotation.x, 20, _axisOfRotation.y));
		}
	}

	[global::System.Serializable]
	public class DistanceBounds
	{
		public float Near;
		public float Far;
	}
}

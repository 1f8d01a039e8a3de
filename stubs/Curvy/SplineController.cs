// Stand-in for Curvy (FluffyUnderware): the controller that moves its object along a spline at Speed units a second,
// from control point to control point, and raises OnControlPointReached at each one it reaches.
using UnityEngine;

namespace FluffyUnderware.Curvy.Controllers
{
	public class SplineController : MonoBehaviour
	{
		[SerializeField]
		CurvySpline _spline;

		[SerializeField]
		float _speed;

		[SerializeField]
		CurvySplineMoveEvent _onControlPointReached = new CurvySplineMoveEvent();

		// The control point it heads for; it starts at the first one.
		int _next = -1;

		public float Speed
		{
			get { return _speed; }
			set { _speed = value; }
		}

		public CurvySplineMoveEvent OnControlPointReached
		{
			get { return _onControlPointReached; }
		}

		void Update()
		{
			var points = _spline != null ? _spline.ControlPointsList : null;
			if (points == null || points.Count < 2)
			{
				return;
			}
			if (_next < 0)
			{
				transform.position = points[0].transform.position;
				_next = 1;
			}

			float step = _speed * Time.deltaTime;
			while (step > 0f)
			{
				CurvySplineSegment target = points[_next];
				float distance = Vector3.Distance(transform.position, target.transform.position);
				if (distance > step)
				{
					transform.position = Vector3.Lerp(transform.position, target.transform.position, step / distance);
					break;
				}
				transform.position = target.transform.position;
				step -= distance;
				_next = (_next + 1) % points.Count;
				_onControlPointReached.Invoke(new CurvySplineMoveEventArgs { ControlPoint = target });
				// A listener may have stopped it here.
				step = System.Math.Min(step, _speed * Time.deltaTime);
			}
		}
	}
}

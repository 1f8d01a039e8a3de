/*
 * Pans a camera in world x and y from drag input, with decaying momentum, keeping the view inside
 * the CameraBounds rectangle. Each drag turns screen movement into a world offset stored as
 * velocity. LateUpdate decays that velocity, moves the camera, then clamps or centres it using a
 * frustum measured at the bounds plane. Finally it turns the camera toward the bounds' vertical
 * axis. MoveCameraAndSetToBounds refreshes the frustum before reading it, and the gizmos reuse
 * that last frustum.
 */
using Assets.Scripts.UI.InputPanel;
using UnityDI;
using UnityEngine;
using DRARITEC.Unity.Extensions;

namespace DRARITEC.Patrol.Cinematic.TouchControllers
{
	[RequireComponent(typeof(UnityEngine.Camera))]
	public class CameraScrollController : CameraTouchController, IDependent
	{
		[Dependency]
		public GameInputMediator GameUiInput { get; set; }

		[SerializeField] private float _attenuation = 0.95f;

		[Dependency] public Container Container { get; private set; }

		private Vector3 _velocity;
		private FrustumResult _result;
		private Vector3 _target;

		public void OnInjected()
		{
			GameUiInput.OnDrag += Scroll;
		}

		public void OnDestroy()
		{
			GameUiInput.OnDrag -= Scroll;
		}
		
		/// <summary>
		/// Each drag replaces the velocity rather than adding to it, so the latest drag sets the
		/// momentum.
		/// </summary>
		public void Scroll(Vector2 delta, Vector2 pos)
		{
			_target = Vector3.zero;
			_velocity = InGameDelta(pos - delta, pos);
		}

		/// <summary>
		/// Both points are read as viewport coordinates and projected _touchDistance along their
		/// rays. The result is from minus to, so the camera moves against the finger and the scene
		/// appears to follow it.
		/// </summary>
		protected Vector3 InGameDelta(Vector3 from, Vector3 to)
		{
			Vector3 p01;
			Vector3 p02;
			
			Ray ray01 = _camera.ViewportPointToRay(from);
			p01 = ray01.GetPoint(_touchDistance);
			
			Ray ray02 = _camera.ViewportPointToRay(to);
			p02 = ray02.GetPoint(_touchDistance);		
		
			return p01 - p02; 
		}


		private void LateUpdate()
		{
			// No movement happens until the bounds are resolved from the container, and the
			// resolving frame itself is skipped.
			if(Bounds == null)
			{
				Bounds = Container.Resolve<CameraBounds>();
				return;
			}

			// With a target set, decay starts only once the camera is within 6 units of it in x
			// and y, and the target is then cleared.
			if (_target != Vector3.zero)
			{
				var distance = Vector2.Distance(new Vector2(transform.position.x, transform.position.y), new Vector2(_target.x, _target.y));
				if (distance < 6f)
				{
					_target = Vector3.zero;
					_velocity *= _attenuation;
				}
			}
			else
			{
				// Multiplying by _attenuation every frame decays momentum geometrically: at 0.95
				// about 60% remains after ten frames.
				_velocity *= _attenuation;
			}
			
			var delta = _velocity * Time.deltaTime;
			// The Vector3 delta is passed as a Vector2, so its z part is dropped.
			MoveCameraAndSetToBounds(delta);

			// The plane is z = AxisOfRotation.y. Where the camera's forward ray hits it gives the
			// height at which the camera then looks at the axis.
			var plane = new UnityEngine.Plane(Vector3.forward, new Vector3(Bounds.AxisOfRotation.x, 0, Bounds.AxisOfRotation.y));
			var dist = 0.0f;
			plane.Raycast(new Ray(transform.position, transform.forward), out dist);	

			var normFoward = transform.position + (transform.forward * dist);

			var p = new Vector3(Bounds.AxisOfRotation.x, normFoward.y, Bounds.AxisOfRotation.y);
			transform.LookAt(p);
		}

		private void MoveCameraAndSetToBounds(Vector2 delta)
		{
			if (Bounds == null)
			{
				return;
			}
			
			CalcFrustumWidth();

			var bounds = Bounds.Bounds;
			
			var newPos = transform.position;
			// If the bounds are wider than the view at the plane, x is clamped to a range offset
			// from the bounds' edges by the camera's distance to the frustum's right and left edge
			// points. Otherwise the view is centred on the bounds.
			if (bounds.width > (_result.LeftByPlane() - _result.RightByPlane()).magnitude)
			{
				newPos.x = Mathf.Clamp(newPos.x + delta.x,
					bounds.xMin + (newPos.x - _result.RightByPlane().x),
					bounds.xMax + (newPos.x - _result.LeftByPlane().x));
			}
			else
			{
				newPos.x = newPos.x - (_result.Center().x - (bounds.x + (bounds.width / 2f)));
			}
			
			// The move is applied first, then any overshoot of the shifted top or bottom edge is
			// pushed back; a view taller than the bounds is centred instead.
			if (bounds.height > (_result.Up(0.0f) - _result.Down(0.0f)).magnitude)
			{
				newPos.y = newPos.y + delta.y;
				var up = _result.Up(delta.y);
				if (up.y > bounds.yMax)
				{
					newPos.y = newPos.y - (up.y - bounds.yMax);
				}
				
				var down = _result.Down(delta.y);
				if (down.y < bounds.yMin)
				{
					newPos.y = newPos.y + (bounds.yMin - down.y);
				}
			}
			else
			{
				newPos.y = (newPos.y - (_result.Center().y - (bounds.y + (bounds.height / 2f))));
			}
			
			transform.position = newPos;
		}

		private void CalcFrustumWidth()
		{
			var pos = transform.position;
			// The plane passes through the bounds object and faces against its forward, so the
			// frustum is measured where the view meets the bounds.
			var fbound = -Bounds.transform.forward;
			var plane = new Plane(fbound, Bounds.transform.position);
			var dist = 0.0f;
			plane.Raycast(new Ray(transform.position, transform.forward), out dist);

			// Visible height at distance d is 2·d·tan(fov/2): fov 60 and d 10 give about 11.55,
			// and aspect 16:9 then gives a width of about 20.5.
			float h = 2.0f * dist * Mathf.Tan(_camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
			var w = h * _camera.aspect;
			
			_result = new FrustumResult()
			{
				Pos = pos,
				Norm = transform.forward,
				UpDirection = transform.up,
				Dist = dist,
				Height = h,
				Width = w,
				Plane = plane
			};
		}

		private void OnDrawGizmos()
		{
			if (Bounds == null)
				return;
			
			Gizmos.color = Color.blue;
			Gizmos.DrawLine(_result.Pos, _result.LeftByPlane());
			Gizmos.DrawLine(_result.Pos, _result.RightByPlane());
			Gizmos.DrawLine(_result.LeftByPlane(), _result.RightByPlane());
			Gizmos.DrawLine(_result.Pos, _result.Up());
			Gizmos.DrawLine(_result.Pos, _result.Down());
			Gizmos.DrawLine(_result.Up(),_result.Down());
		}
	}

	/// <summary>
	/// Camera frustum at the bounds plane; Center is the forward hit point, and the edge methods
	/// offset it by half the width or height.
	/// </summary>
	struct FrustumResult
	{
		public Vector3 Pos;
		public Vector3 Norm;
		public Vector3 UpDirection;
		public float Dist;
	
		public float Height;
		public float Width;
		public Plane Plane;
		
			

		/// <summary>
		/// With forward +z and up +y the cross product is -x, so this lies half a width to the
		/// left; Right negates forward to get +x.
		/// </summary>
		public Vector3 Left()
		{
			return Pos + Norm * Dist + Vector3.Cross(Norm, UpDirection) * Width / 2;
		}
		
		/// <summary>
		/// Casts from the camera toward the nominal left point and returns where that ray meets
		/// Plane, so the edge lies on the bounds plane.
		/// </summary>
		public Vector3 LeftByPlane()
		{
			var distLeft = 0.0f;
			var left = Left();
			Plane.Raycast(new Ray(Pos, (left - Pos).normalized), out distLeft);

			return Pos + (left - Pos).normalized * distLeft;
		}
		
		public Vector3 RightByPlane()
		{
			var distRight = 0.0f;
			var right = Right();
			Plane.Raycast(new Ray(Pos, (right - Pos).normalized), out distRight);

			return Pos + (right - Pos).normalized * distRight;
		}
		
		public Vector3 Right()
		{
			return Pos + Norm * Dist + Vector3.Cross(-Norm, UpDirection) * Width / 2;
		}

		/// <summary>
		/// The offsets are along world y, not the camera's up; shift previews the edge after a
		/// vertical move of that size.
		/// </summary>
		public Vector3 Up(float shift = 0)
		{
			return Pos + new Vector3(0.0f, shift, 0.0f) + Norm * Dist + new Vector3(0.0f, Height / 2, 0.0f);
		}
		public Vector3 Down(float shift = 0)
		{
			return Pos + new Vector3(0.0f, shift, 0.0f) + Norm * Dist - new Vector3(0.0f, Height / 2, 0.0f);
		}
		
		public Vector3 Center()
		{
			return Pos + Norm * Dist;
		}
	}
}

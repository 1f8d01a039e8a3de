// Stand-in for Curvy (FluffyUnderware): the controller that moves an object along a spline; plain, it keeps its speed.
using UnityEngine;

namespace FluffyUnderware.Curvy.Controllers
{
	public class SplineController : MonoBehaviour
	{
		[SerializeField]
		float _speed;

		public float Speed
		{
			get { return _speed; }
			set { _speed = value; }
		}
	}
}

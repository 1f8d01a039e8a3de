// Stand-in for Curvy (FluffyUnderware): a control point of a spline; plain, it only has its game object.
using UnityEngine;

namespace FluffyUnderware.Curvy
{
	public class CurvySplineSegment : MonoBehaviour
	{
	}
}

// Stand-in for Curvy (FluffyUnderware): a spline; its control points are its CurvySplineSegment children, in order,
// joined by straight lines, the last one back to the first.
using System.Collections.Generic;
using UnityEngine;

namespace FluffyUnderware.Curvy
{
	public class CurvySpline : MonoBehaviour
	{
		public List<CurvySplineSegment> ControlPointsList
		{
			get
			{
				var points = new List<CurvySplineSegment>();
				for (int i = 0; i < transform.childCount; i++)
				{
					CurvySplineSegment point = transform.GetChild(i).GetComponent<CurvySplineSegment>();
					if (point != null)
					{
						points.Add(point);
					}
				}
				return points;
			}
		}
	}
}

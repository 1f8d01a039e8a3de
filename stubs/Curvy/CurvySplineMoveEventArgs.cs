// Stand-in for Curvy (FluffyUnderware): what a spline controller passes when it reaches a control point.
using System;

namespace FluffyUnderware.Curvy
{
	public class CurvySplineMoveEventArgs : EventArgs
	{
		public CurvySplineSegment ControlPoint { get; set; }
	}
}

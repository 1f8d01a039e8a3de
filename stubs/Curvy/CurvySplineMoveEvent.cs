// Stand-in for Curvy (FluffyUnderware): the event a spline controller raises at a control point; a scene adds its
// listeners.
using System;

namespace FluffyUnderware.Curvy
{
	public class CurvySplineMoveEvent
	{
		event Action<CurvySplineMoveEventArgs> listeners = e => { };

		public void AddListener(Action<CurvySplineMoveEventArgs> listener)
		{
			listeners += listener;
		}

		public void Invoke(CurvySplineMoveEventArgs e)
		{
			listeners(e);
		}
	}
}

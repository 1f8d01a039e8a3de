using UnityEngine;

namespace FluffyUnderware.Curvy
{
	/// <summary>
	/// The values skip 3, so casting 3 gives no named mode.
	/// </summary>
	public enum CurvyBezierModeEnum
	{
		/// <summary>
		/// Use original Position. Disable Connection Snapping
		/// </summary>
		None=0,
		/// <summary>
		/// Orient using Direction, keep Length. Enable Connection Snapping
		/// </summary>
		Direction=1,
		/// <summary>
		/// Orient using Length, keep Direction. Enable Connection Snapping
		/// </summary>
		Length=2,
		/// <summary>
		/// Orient using Position. Always snap Connections
		/// </summary>
		Connections=4
	}
}

namespace FluffyUnderware.Curvy
{
	/// <summary>
	/// Relative spans 0 to 1 along the spline, while WorldUnits measures distance.
	/// </summary>
	public enum CurvyPositionMode
	{
		/// <summary>
		/// Relative to Spline (0-1)
		/// </summary>
		Relative = 0,
		/// <summary>
		/// Units to World
		/// </summary>
		WorldUnits = 1		
	}
}

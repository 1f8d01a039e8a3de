namespace FluffyUnderware.Curvy
{
	/// <summary>
	/// AnchorGroup is relative and AnchorGroupAbs absolute. None, 0, is the default.
	/// </summary>
	public enum CurvyOrientationSwirl
	{
		/// <summary>
		/// Disable Swirl
		/// </summary>
		None = 0,
		/// <summary>
		/// Swirl per Segment
		/// </summary>
		Segment = 1,
		/// <summary>
		/// Swirl over AnchorGroup (relative)
		/// </summary>
		AnchorGroup = 2,
		/// <summary>
		/// Swirl over AnchorGroup (absolute)
		/// </summary>
		AnchorGroupAbs = 3
	}
}

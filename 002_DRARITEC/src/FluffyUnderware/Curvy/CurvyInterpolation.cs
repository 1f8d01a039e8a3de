namespace FluffyUnderware.Curvy
{
	/// <summary>
	/// Explicit values 0 to 3 keep serialized choices stable if members move.
	/// </summary>
	public enum CurvyInterpolation
	{
		/// <summary>
		/// Linear (not adjustable)
		/// </summary>
		Linear = 0,
		/// <summary>
		/// Catmull-Rom (not adjustable)
		/// </summary>
		CatmullRom = 1,
		/// <summary>
		/// TCB (Tangency, Continuity, Bias)
		/// </summary>
		TCB = 2,
		/// <summary>
		/// Bezier
		/// </summary>
		Bezier = 3	
	}
}

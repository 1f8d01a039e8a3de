namespace FluffyUnderware.Curvy
{
	/// <summary>
	/// Clamp is 0, so it is the default when unset.
	/// </summary>
	public enum CurvyClamping
	{
		/// <summary>
		/// Movement is clamped
		/// </summary>
		Clamp=0,
		/// <summary>
		/// Movement jumps onto other end of Spline 
		/// </summary>
		Loop=1,
		/// <summary>
		/// Movement is reversed
		/// </summary>
		PingPong=2
	}
}

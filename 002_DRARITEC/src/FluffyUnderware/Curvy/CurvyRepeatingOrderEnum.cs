namespace FluffyUnderware.Curvy
{
	/// <summary>
	/// Random is 0, so an unset field picks at random.
	/// </summary>
	public enum CurvyRepeatingOrderEnum
	{
		/// <summary>
		/// Pick at Random
		/// </summary>
		Random=0,
		/// <summary>
		/// Repear iteratively
		/// </summary>
		Row=1
	}
}

namespace FluffyUnderware.Curvy
{
	/// <summary>
	/// Minus is -1, so the default value 0 is Sharp.
	/// </summary>
	public enum ConnectionHeadingEnum
	{
		/// <summary>
		/// Node faces opposite of segment
		/// </summary>
		Minus=-1,
		/// <summary>
		/// As sharp as possible to the segment
		/// </summary>
		Sharp=0,
		/// <summary>
		/// Node faces same direction as segment
		/// </summary>
		Plus=1,
		/// <summary>
		/// Automatically selects heading
		/// </summary>
		Auto=2
	}
}

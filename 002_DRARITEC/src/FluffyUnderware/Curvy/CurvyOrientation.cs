namespace FluffyUnderware.Curvy
{
	/// <summary>
	/// None is 0, so an unset field means no orientation.
	/// </summary>
	public enum CurvyOrientation
	{
		/// <summary>
		/// No Orientation. Normals and Tangents are meaningless.
		/// </summary>
		None=0,
		/// <summary>
		/// Orient towards next control point
		/// </summary>
		Dynamic=1,
		/// <summary>
		/// Use Z-axis as up-vector
		/// </summary>
		Static=2
	}
}

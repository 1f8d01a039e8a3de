namespace DRARITEC.Animation
{
	/// <summary>
	/// Animation types.
	/// </summary>
	public enum AnimationType
	{
		/// <summary>
		/// Base is 0, the default for any unset AnimationType field.
		/// </summary>
		Base,
		BlendTree
	}

}

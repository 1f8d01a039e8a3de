namespace DRARITEC.Generic.Routines
{
	/// <summary>
	/// Condition without arguments.
	/// </summary>
	public delegate bool Predicate();
}

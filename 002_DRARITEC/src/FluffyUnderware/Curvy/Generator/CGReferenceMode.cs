namespace FluffyUnderware.Curvy.Generator
{
	/// <summary>
	/// The module to reference for an attribute or tranformer
	/// </summary>
	/// <remarks>The referenced module needs to support the requested data type!</remarks>
	public enum CGReferenceMode
	{
		/// <summary>
		/// The referenced module is connected to the <i>Input</i> slot
		/// </summary>
		Source=0,
		/// <summary>
		/// The datasource is the module itself.
		/// </summary>
		Self=1
	}
}

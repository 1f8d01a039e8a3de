namespace DRARITEC.Generic.Config
{
	/// <summary>
	/// Interface for configurable objects.
	/// </summary>
	/// <example>
	/// Can be used for providing data settings to the scena via Prefabs.
	/// </example>
	public interface IConfigurable
	{
		/// <summary>
		/// Configure with the specified configTables.
		/// </summary>
		/// <param name="configTables">Config tables.</param>
		void Configure(params IConfigTable[] configTables);
	}
}

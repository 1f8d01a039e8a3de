using System.IO;

namespace DRARITEC.Generic.Config
{
	/// <summary>
	/// Interface for main configuration manager.
	/// </summary>
	public interface IConfig
	{
		/// <summary>
		/// Gets the table.
		/// </summary>
		T GetTable<T>() where T : class, IConfigTable;
		/// <summary>
		/// Gets the table.
		/// </summary>
		T GetTable<T>(string name) where T : class, INamedConfigTable;

		/// <summary>
		/// Loads all tables.
		/// </summary>
		void LoadAll();

		/// <summary>
		/// Validates all tables.
		/// </summary>
		/// <param name="errorHandler">Error handler.</param>
		bool ValidateAll(System.Action<string> errorHandler);

		/// <summary>
		/// Loads the table.
		/// </summary>
		/// <typeparam name="T">Table type.</typeparam>
		/// <param name="reader">Config stream.</param>
		T LoadTable<T>(StreamReader reader) where T : class, IConfigTable, new();
	}
}

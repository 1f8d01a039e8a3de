using System.Collections.Generic;

namespace DRARITEC.Generic.Config
{
	/// <summary>
	/// Configuration table implementation interface.
	/// </summary>
	public interface IConfigTable
	{
		/// <summary>
		/// Occurs when validator detect error.
		/// </summary>
		event System.Action<IConfigTable, int, int, string> ValidationFailed;

		/// <summary>
		/// Gets the type.
		/// </summary>
		string Type { get; } // "SoundType"
	
		/// <summary>
		/// Gets the name of the readable.
		/// </summary>
		/// <value>The name of the readable.</value>
		string ReadableName { get; } // "SoundType"

		/// <summary>
		/// Gets the rows.
		/// </summary>
		IEnumerable<string[]> Rows { get; } // table data

		/// <summary>
		/// Gets the header.
		/// </summary>
		string[] Header { get; } // table header

		/// <summary>
		/// Gets the source files.
		/// </summary>
		IEnumerable<string> SourceFiles { get; }

		/// <summary>
		/// Loads the data.
		/// </summary>
		/// <param name="stringTable">String table.</param>
		/// <param name="sourceFiles">Source files.</param>
		void LoadData(string[][] stringTable, IEnumerable<string> sourceFiles);

		/// <summary>
		/// Loads the data.
		/// </summary>
		/// <param name="stringTable">String table.</param>
		void LoadData(string[][] stringTable);

		/// <summary>
		/// Validate this instance.
		/// </summary>
		/// <returns><c>true</c>, if validate was valid, <c>false</c> otherwise.</returns>
		bool Validate();

		/// <summary>
		/// Process this instance.
		/// </summary>
		void Process();

		/// <summary>
		/// Drops the data.
		/// </summary>
		void DropData();

		/// <summary>
		/// Gets the int.
		/// </summary>
		/// <returns>The int.</returns>
		/// <param name="row">Row.</param>
		/// <param name="column">Column.</param>
		int GetInt(int row, int column);

		/// <summary>
		/// Gets the float.
		/// </summary>
		/// <returns>The float.</returns>
		/// <param name="row">Row.</param>
		/// <param name="column">Column.</param>
		float GetFloat(int row, int column);

		/// <summary>
		/// Gets the string.
		/// </summary>
		/// <returns>The string.</returns>
		/// <param name="row">Row.</param>
		/// <param name="column">Column.</param>
		string GetString(int row, int column);

		/// <summary>
		/// Checks the cell.
		/// </summary>
		/// <returns><c>true</c>, if cell is valid, <c>false</c> otherwise.</returns>
		/// <param name="row">Row.</param>
		/// <param name="column">Column.</param>
		bool CheckCell(int row, int column);
	}
}

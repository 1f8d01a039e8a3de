using System.IO;

namespace DRARITEC.Generic
{
	/// <summary>
	/// Class interface for file reader implementation.
	/// </summary>
	public interface IFileReader
	{
		/// <summary>
		/// Opens the file.
		/// </summary>
		/// <returns>The file.</returns>
		/// <param name="filename">Filename.</param>
		TextReader OpenFile(string filename);

		/// <summary>
		/// Tries the open file.
		/// </summary>
		/// <returns>The open file.</returns>
		/// <param name="filename">Filename.</param>
		TextReader TryOpenFile(string filename);
	}
}

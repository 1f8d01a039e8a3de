namespace FluffyUnderware.DevTools
{
	/// <summary>
	/// Combined with | even though the enum has no [Flags] attribute. Full is 1920 and FullCompact
	/// is 1921; bits 2 to 64 have no member.
	/// </summary>
	public enum AttributeOptionsFlags
	{
		None=0,
		Compact=1,
		/// <summary>
		/// Add Clipboard Commands Copy and Paste
		/// </summary>
		Clipboard=128,
		/// <summary>
		/// Add Zero Command
		/// </summary>
		Zero=256,
		/// <summary>
		/// Add One Command
		/// </summary>
		One=512,
		/// <summary>
		/// Add Negate Command
		/// </summary>
		Negate=1024,
		/// <summary>
		/// Add all Commands
		/// </summary>
		Full = Clipboard | Zero | One | Negate,
		/// <summary>
		/// Add all commands in compact view
		/// </summary>
		FullCompact = Full | Compact
	}
}

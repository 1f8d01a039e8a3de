/*
 * Attributes that implement this expose a read-only string Path.
 */
namespace FluffyUnderware.DevTools
{
    public interface IDTGroupParsingAttribute
	{
		string Path
		{ get; }
	}
}

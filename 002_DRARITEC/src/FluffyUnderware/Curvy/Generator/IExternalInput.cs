/*
 * Exposes one read-only flag, SupportsIPE, and nothing else.
 */
namespace FluffyUnderware.Curvy.Generator
{
	public interface IExternalInput
	{ 
		bool SupportsIPE { get; }
	}
}

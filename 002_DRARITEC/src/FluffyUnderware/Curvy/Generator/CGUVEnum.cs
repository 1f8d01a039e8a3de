/*
 * Selects a texture axis: U is 0, V is 1.
 */
namespace FluffyUnderware.Curvy.Generator
{
	public enum CGUVEnum
	{
		U=0,
		V=1
	}
}

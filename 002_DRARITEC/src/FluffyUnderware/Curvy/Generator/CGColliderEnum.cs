/*
 * Collider choice: None is 0, Mesh 1, Box 2, Sphere 3.
 */
namespace FluffyUnderware.Curvy.Generator
{
	public enum CGColliderEnum
	{
		None=0,
		Mesh=1,
		Box=2,
		Sphere=3
	}
}

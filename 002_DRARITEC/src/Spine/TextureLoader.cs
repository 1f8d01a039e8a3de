/*
 * Loads an atlas page from a path and unloads a texture passed as an object.
 */
namespace Spine
{
	public interface TextureLoader
	{
		void Load(AtlasPage page, string path);
		void Unload(object texture);
	}
}

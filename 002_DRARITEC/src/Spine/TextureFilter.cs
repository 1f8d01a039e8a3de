/*
 * Texture filters, numbered from Nearest 0 to MipMapLinearLinear 6.
 */
namespace Spine
{
	public enum TextureFilter
	{
		Nearest, Linear, MipMap, MipMapNearestNearest, MipMapLinearNearest, MipMapNearestLinear, MipMapLinearLinear
	}
}

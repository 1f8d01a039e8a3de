/*
 * Texture pixel formats, numbered from Alpha 0 to RGBA8888 6.
 */
namespace Spine
{
	public enum Format
	{
		Alpha, Intensity, LuminanceAlpha, RGB565, RGBA4444, RGB888, RGBA8888
	}
}

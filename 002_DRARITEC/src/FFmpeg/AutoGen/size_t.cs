/*
 * Wraps a single uint, so it holds values from 0 to 4294967295.
 */
namespace FFmpeg.AutoGen
{
    public struct size_t
    {
        public uint value;
    }
}

/*
 * Shadow modes: MultiBlob is 0, Rendered is 1.
 */
namespace DRARITEC.Unity.Platform
{
    public enum ShadowsType
    {
        MultiBlob,
        Rendered,
    }
}

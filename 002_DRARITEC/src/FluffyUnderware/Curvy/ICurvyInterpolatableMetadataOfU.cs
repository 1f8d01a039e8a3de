/*
 * Adds a typed Interpolate that returns U, alongside the object-based InterpolateObject.
 */
namespace FluffyUnderware.Curvy
{
    public interface ICurvyInterpolatableMetadata<U> : ICurvyMetadata, ICurvyInterpolatableMetadata
    {
        U Interpolate(ICurvyMetadata b, float f);
    }
}

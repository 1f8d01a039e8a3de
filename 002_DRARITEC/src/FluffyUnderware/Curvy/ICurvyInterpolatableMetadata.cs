/*
 * Metadata with a Value typed as object and an interpolation against other metadata by f that
 * returns object.
 */
using UnityEngine;

namespace FluffyUnderware.Curvy
{
	public interface ICurvyInterpolatableMetadata : ICurvyMetadata
	{
		object Value { get; }
		object InterpolateObject(ICurvyMetadata b, float f);
	}
}

/*
 * Gizmo bit flags from 2 to 128; All is 65535, so it also sets the unnamed value 1 and the bits
 * above 128.
 */
using System;

namespace FluffyUnderware.Curvy
{
    [Flags]
    public enum CurvySplineGizmos
    {
        None = 0,
        Curve = 2,
        Approximation = 4,
        Tangents = 8,
        Orientation = 16,
        Labels = 32,
        Metadata = 64,
        Bounds = 128,
        All = 65535
    }
}

/*
 * Flags enum with one bit per location, so places combine; for example Tree | Lake is 3.
 */
using System;

namespace DRARITEC.Patrol.Data.Definition
{
    [Flags]
    public enum Location
    {
        Tree = 1,
        Lake = 1 << 1,
        Stone = 1 << 2,
        Flower = 1 << 3,
        OpenField = 1 << 4,
        Urban = 1 << 5,
    }
}

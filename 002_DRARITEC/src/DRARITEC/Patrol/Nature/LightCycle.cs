/*
 * Bit flags for times of day that can be combined, for example Morning plus Night gives 1 + 8 = 9.
 */
using System;

namespace DRARITEC.Patrol.Nature
{
    [Flags]
    public enum LightCycle
    {
        None = 0,
        Morning = 1 << 0,
        Afternoon = 1 << 1,
        Evening = 1 << 2,
        Night = 1 << 3,
    }
}

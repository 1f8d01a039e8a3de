using System;

namespace DRARITEC.Patrol.Nature
{
    /// <summary>
    /// Flags without a None member: a zero value matches neither Clear nor Rain.
    /// </summary>
    [Flags]
    public enum Weather
    {
        Clear = 1 << 0,
        Rain = 1 << 1,
    }
}

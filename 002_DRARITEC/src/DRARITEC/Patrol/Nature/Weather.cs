using System;

namespace DRARITEC.Patrol.Nature
{
    /// <summary>
    /// Flags; None (zero) matches neither Clear nor Rain.
    /// </summary>
    [Flags]
    public enum Weather
    {
        None = 0,
        Clear = 1 << 0,
        Rain = 1 << 1,
    }
}

/*
 * Supplies the current time as a UTC DateTime through one property.
 */
using System;

namespace DRARITEC.Patrol.TimeManagement
{
    public interface ICurrentTimeProvider
    {
        DateTime CurrentTimeUtc { get; }
    }
}

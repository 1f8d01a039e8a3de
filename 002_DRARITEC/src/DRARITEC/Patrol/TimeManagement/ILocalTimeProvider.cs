/*
 * Supplies local time through a method, where ICurrentTimeProvider uses a UTC property.
 */
using System;

namespace DRARITEC.Patrol.TimeManagement
{
    public interface ILocalTimeProvider
    {
        DateTime GetLocalTime();
    }
}

/*
 * Returns the device's local wall-clock time through ILocalTimeProvider, with no server offset
 * applied.
 */
using System;

namespace DRARITEC.Patrol.TimeManagement
{
    public class LocalTimeProvider : ILocalTimeProvider
	{
	    public DateTime GetLocalTime()
	    {
	        return DateTime.Now;
	    }
	}
}

/*
 * Supplies the current UTC time, so the clock can be swapped out.
 */
using System;

namespace DRARITEC.IAP
{
	public interface ITimeProvider
	{
        DateTime GetUtcNow();
    }
}

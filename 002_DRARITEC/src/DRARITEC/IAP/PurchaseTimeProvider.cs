using System;
using DRARITEC.Patrol.TimeManagement;

namespace DRARITEC.IAP
{
    /// <summary>
    /// Gives the IAP code the game's own UTC clock, so subscription expiry follows the same time as
    /// the rest of the game.
    /// </summary>
    public class PurchaseTimeProvider : ITimeProvider
    {
        private readonly ICurrentTimeProvider _currentTimeProvider;

        public PurchaseTimeProvider(ICurrentTimeProvider currentTimeProvider)
        {
            _currentTimeProvider = currentTimeProvider;
        }

        public DateTime GetUtcNow()
        {
            return _currentTimeProvider.CurrentTimeUtc;
        }
    }
}

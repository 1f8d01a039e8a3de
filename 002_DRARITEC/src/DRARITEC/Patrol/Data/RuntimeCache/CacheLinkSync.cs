/*
 * Keeps one static list of cache-clearing callbacks: a delegate equal to one already listed is not
 * added again, SubscribersCount tracks accepted adds minus removes, and ClearCache runs the
 * callbacks and then empties the list.
 */
using System;
using System.Linq;

namespace DRARITEC.Patrol.Data.RuntimeCache
{
    public static class CacheLinkSync
    {
        public static int SubscribersCount { get; private set; }

        private static event Action _clearCacheInvoked;

        public static event Action ClearCacheInvoked
        {
            add
            {
                // Delegate equality compares method and target, so a second subscribe of the same
                // bound method is ignored and does not raise the count.
                if (_clearCacheInvoked?.GetInvocationList().Contains(value) == true)
                {
                    return;
                }
                
                _clearCacheInvoked += value;
                SubscribersCount++;
            }
            remove
            {
                if (_clearCacheInvoked?.GetInvocationList().Contains(value) != true)
                {
                    return;
                }
                
                _clearCacheInvoked -= value;
                SubscribersCount--;
            }
        }

        public static void ClearCache()
        {
            _clearCacheInvoked?.Invoke();
            _clearCacheInvoked = null;
        }
    }
}

/*
 * Tracks a set of distinct holder objects through weak references and counts as locked while any
 * entry remains. Lock and Unlock compare the locked state before and after their change. They
 * raise Changed with true or false only on a switch between unlocked and locked, and they return
 * whether that switch happened. Both first call Cleanup, which drops entries whose holder has been
 * collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DRARITEC.Generic
{
    public class MultiLock
    {
        public event Action<bool> Changed;

        private readonly List<WeakReference> _keys = new List<WeakReference>();

        public bool IsLocked
        {
            // Entries whose holders were already collected still count, so this can stay true
            // until the next Cleanup.
            get { return _keys.Count > 0; }
        }

        public void Cleanup()
        {
            _keys.RemoveAll(x => x == null || !x.IsAlive);
        }

        public bool IsLockedBy(object key)
        {
            if (key == null)
                return false;

            foreach (var w in _keys)
                if (w != null && w.IsAlive && w.Target == key)
                    return true;

            return false;
        }

        public bool Lock(object key)
        {
            if (key == null)
                throw new ArgumentNullException("key");

            // was is read before Cleanup. If the only entries left were collected holders, locking
            // a new key reports no switch and raises no event.
            var was = IsLocked;
            Cleanup();
            // Targets are compared by reference, so locking with the same key twice keeps a single
            // entry.
            if (_keys.All(x => x.Target != key))
                _keys.Add(new WeakReference(key));

            if (!was && IsLocked)
            {
				if (Changed != null) {
					Changed (true);
				}

                return true;
            }

            return false;
        }

        public bool Toggle(bool unlock, object owner)
        {
            // unlock false locks owner and unlock true unlocks it; the result is that of Lock or
            // Unlock.
            return !unlock ? Lock(owner) : Unlock(owner);
        }

        public bool Unlock(object key)
        {
            if (key == null)
                throw new ArgumentNullException("key");

            var was = IsLocked;
            Cleanup();
            _keys.RemoveAll(x => x != null && x.Target == key);

            if (was && !IsLocked)
            {
				if (Changed != null) {
					Changed (false);
				}
                return true;
            }

            return false;
        }

        /// <summary>
        /// operator true and false let a MultiLock stand in conditions such as if (l), reflecting
        /// IsLocked.
        /// </summary>
        public static bool operator true(MultiLock d)
        {
            return d.IsLocked;
        }
        public static bool operator false(MultiLock d)
        {
            return !d.IsLocked;
        }

        public static implicit operator bool(MultiLock d)
        {
            return d.IsLocked;
        }

        /// <summary>
        /// Supports l += key and l -= key; the same instance is returned after its state changes.
        /// </summary>
        public static MultiLock operator +(MultiLock l, object o)
        {
            l.Lock(o);
            return l;
        }

        public static MultiLock operator -(MultiLock l, object o)
        {
            l.Unlock(o);
            return l;
        }

    }
}

/*
 * Loads a Unity asset from Resources by a serialized path on first read of Value, caches it, and
 * subscribes to CacheLinkSync, so a global ClearCache drops the cached asset and raises
 * ValueCleared.
 */
using System;
using UnityEngine;

namespace DRARITEC.Patrol.Data.RuntimeCache
{
    [Serializable]
    public class RuntimeCacheLink<T> where T: UnityEngine.Object
    {
        [SerializeField]
        private string _resourcePath;
        private T _value;

        public event Action ValueCleared = () => { };

        public T Value
        {
            get
            {
                // Unity's overloaded == also treats a destroyed object as null, so a destroyed
                // asset is reloaded here.
                if (_value == null)
                {
                    CacheLinkSync.ClearCacheInvoked += ClearLink;
                    _value = GetResource();
                }
                return _value;
            }
        }

        public void ClearLink()
        {
            CacheLinkSync.ClearCacheInvoked -= ClearLink;
            _value = null;
            ValueCleared();
        }
        
        private T GetResource()
        {
            return Resources.Load(_resourcePath, typeof(T)) as T;
        }
    }
}

/*
 * Preload returns an IEnumerator, so it can run as a Unity coroutine.
 */
using System.Collections;
using System.Collections.Generic;

namespace DRARITEC.Unity.ObjectPool
{
    public interface IAsyncPoolPreloader
    {
        IEnumerator Preload();
    }
}

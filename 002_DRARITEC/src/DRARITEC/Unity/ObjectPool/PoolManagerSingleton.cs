using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    /// <summary>
    /// Static facade over one lazily created PoolManager; every convenience method forwards to that
    /// shared instance.
    /// </summary>
    public class PoolManagerSingleton
    {
        #region Singleton

        private static PoolManager _instance;

        public static PoolManager Instance
        {
            get
            {
                // Created on first access; the check is not locked, so first use from two threads
                // at once could create two managers.
                return _instance ?? (_instance = new PoolManager());
            }
        }

        #endregion

        #region Convenience methods

        /// <summary>
        /// Pops an instance from a stack, 
        /// </summary>
        /// <param name="original">The original object reference.</param>
        /// <param name="localPosition">The local position with the parent transform.</param>
        /// <param name="parent">The parent transform. Optional.</param>
        /// <param name="activate">Activate will be called on the object. Optional. (default = true)</param>
        public static PoolObject Pop(GameObject original, Vector3 localPosition, Transform parent = null, bool activate = true)
        {
            return Instance.Pop(original, localPosition, parent, activate);
        }

        /// <summary>
        /// Pop the specified original. This method calls the more elaborate extended pop method.
        /// </summary>
        /// <returns>The pop.</returns>
        /// <param name="original">Original.</param>
        public static PoolObject Pop(GameObject original)
        {
            return Instance.Pop(original);
        }

        /// <summary>
        /// Calls the elaborate extended pop method without modifying further properties.
        /// </summary>
        /// <param name="original">The original referneced object.</param>
        /// <param name="activate">Call the activate method of any IPoolable on this object.</param>
        public static PoolObject Pop(GameObject original, bool activate)
        {
            return Instance.Pop(original, activate);
        }


        /// <summary>
        /// Advanced method to push a GameObject back to the pool.
        /// </summary>
        /// <param name="gameObject">The referenced game object.</param>
        /// <param name="moveToHeap">Move to dedicated heap Transform.</param>
        public static void Push(GameObject gameObject, bool moveToHeap = true)
        {
            // Always passes false for moveToScrapyardLocation, and moveToHeap defaults to true
            // here.
            Instance.Push(gameObject, moveToHeap, false);
        }

        /// <summary>
        /// Advanced method to push a GameObject back to the pool.
        /// </summary>
        /// <param name="poolObject">The PoolObject reference which encapsules all relevant pool data.</param>
        /// <param name="moveToHeap">Move to dedicated heap Transform.</param>
        public static void Push(PoolObject poolObject, bool moveToHeap = true)
        {
            // Same defaults as the GameObject overload.
            Instance.Push(poolObject, moveToHeap, false);
        }

        /// <summary>
        /// This method calls Clear on the singleton instance without destroying the objects in the heap.
        /// </summary>
        public static void Clear()
        {
            // Passes false, so objects already in the heap are kept.
            Instance.Clear(false);
        }

        public static bool IsObjectRegistered(GameObject original)
        {
            return Instance.IsObjectRegistered(original);
        }
        #endregion
    }
}

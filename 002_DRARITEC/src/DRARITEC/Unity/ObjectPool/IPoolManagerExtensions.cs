using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    /// <summary>
    /// Typed helpers that let callers pass a component instead of its GameObject.
    /// </summary>
    public static class IPoolManagerExtensions
    {
        /// <summary>
        /// Directly Pops an instance of type T out of the pool.
        /// </summary>
        /// <typeparam name="T">The requested component.</typeparam>
        /// <param name="pool">The reference to the static singleton.</param>
        /// <param name="original">The original reference.</param>
        /// <param name="localPosition">The initial local position.</param>
        /// <param name="parent">(optional) New parent.</param>
        /// <param name="activate">Activate will be called the object. (default = true)</param>
        /// <returns>An instance of type T or null.</returns>
        public static T Pop<T>(this IPoolManager pool, T original, Vector3 localPosition, Transform parent = null, bool activate = true) where T : Component
        {
            // A null original returns null without touching the pool.
            if (original != null)
            {
                PoolObject po = pool.Pop(original.gameObject, localPosition, parent, activate);
                // Looks the component up again on the new instance; it is null if the instance
                // lacks T.
                return po.Instance.GetComponent<T>();
            }

            return default(T);
        }

        /// <summary>
        /// Shortcut method to pool Monobehaviour objects by looking up the game object.
        /// </summary>
        /// <param name="pool">The reference to the static singleton.</param>
        /// <param name="obj">The object reference.</param>
        /// <param name="moveToHeap">Move to dedicated heap Transform.</param>
        public static void Push(this IPoolManager pool, UnityEngine.Component obj, bool moveToHeap, bool moveToScrapyardLocation = false)
        {
            // A null component is ignored rather than passed on to the pool.
            if (obj != null)
                pool.Push(obj.gameObject, moveToHeap, moveToScrapyardLocation);
        }
    }
}

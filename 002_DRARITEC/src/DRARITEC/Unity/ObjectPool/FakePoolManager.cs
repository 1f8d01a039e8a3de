using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    /// <summary>
    /// Implements IPoolManager without pooling: every Pop builds a fresh one-item stack and every
    /// Push destroys the instance, so nothing is reused between calls.
    /// </summary>
    public sealed class FakePoolManager : IPoolManager
    {
        /// <summary>
        /// Pops an instance from a stack, 
        /// </summary>
        /// <param name="original">The original object reference.</param>
        /// <param name="localPosition">The local position with the parent transform.</param>
        /// <param name="parent">The parent transform. Optional.</param>
        /// <param name="activate">Activate will be called on the object. Optional. (default = true)</param>
        public PoolObject Pop(GameObject original, Vector3 localPosition, Transform parent = null, bool activate = true)
        {
            // A new stack per call means repeated pops of the same original share no state.
            var stack = new PoolObjectStack(original, 1, 1);
            var result = new PoolObject(stack);

            var trans = result.Instance.transform;
            // With no parent the instance keeps whatever parent the stack gave it, and
            // localPosition is then relative to that.
            if (parent != null)
                trans.parent = parent;
            trans.localPosition = localPosition;
            // Rotation and scale are always reset, so an original's own rotation or scale is not
            // carried over.
            trans.localRotation = Quaternion.identity;
            trans.localScale = Vector3.one;

            if (activate)
                result.Activate();

            return result;
        }

        /// <summary>
        /// Pop the specified original. This method calls the more elaborate extended pop method.
        /// </summary>
        /// <returns>The pop.</returns>
        /// <param name="original">Original.</param>
        public PoolObject Pop(GameObject original)
        {
            return Pop(original, Vector3.zero);
        }

        /// <summary>
        /// Calls the elaborate extended pop method without modifying further properties.
        /// </summary>
        /// <param name="original">The original referneced object.</param>
        /// <param name="activate">Call the activate method of any IPoolable on this object.</param>
        public PoolObject Pop(GameObject original, bool activate)
        {
            return Pop(original, Vector3.zero, null, activate);
        }

        public void Push(GameObject gameObject, bool moveToHeap, bool moveToScrapyardLocation = false)
        {
            // DestroyImmediate removes the object at once rather than at frame end, so any
            // reference held after Push points at a destroyed object; moveToHeap and
            // moveToScrapyardLocation are ignored.
            UnityEngine.Object.DestroyImmediate(gameObject);
        }

        public void Push(PoolObject poolObject, bool moveToHeap, bool moveToScrapyardLocation = false)
        {
            UnityEngine.Object.DestroyImmediate(poolObject.Instance);
        }

        public void Clear(bool destroyObjectsInHeap)
        {
        }

        /// <summary>
        /// Always true, so callers that branch on registration treat every original as registered
        /// here.
        /// </summary>
        public bool IsObjectRegistered(GameObject original)
        {
            return true;
        }

        public void PreloadStacks(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
        {
        }

        /// <summary>
        /// Finishes on the first step, so a coroutine waiting on it resumes without preloading
        /// anything.
        /// </summary>
        public IEnumerator PreloadStacksAsync(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
        {
            yield break;
        }
    }
}

/*
 * Wraps one clone of its stack's original and tracks whether it is handed out. Initialize,
 * Activate and Deactivate are forwarded to every PoolBehaviour on the clone and its children.
 */
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    public sealed class PoolObject
    {
        private readonly PoolObjectStack _stack;
        private readonly GameObject _instance;
        private readonly PoolBehaviour[] _cachedComponents;

        internal PoolObject(PoolObjectStack stack)
        {
            _stack = stack;
            _instance = Object.Instantiate(Original);
            if (_instance != null)
            {
                // The true argument includes inactive children, so behaviours on disabled parts
                // also get the calls.
                _cachedComponents = _instance.GetComponentsInChildren<PoolBehaviour>(true);
            }

            Active = false;
        }

        public GameObject Original => _stack.Original;
        public GameObject Instance => _instance;
        public bool Active { get; private set; }

        internal void Initialize()
        {
            for (int i = 0, count = _cachedComponents.Length; i < count; i++)
            {
                _cachedComponents[i].Initialize(this);
            }
        }

        internal void Activate()
        {
            Active = true;

            for (int i = 0, count = _cachedComponents.Length; i < count; i++)
            {
                _cachedComponents[i].Activate();
            }
        }

        internal void Deactivate()
        {
            Active = false;

            for (int i = 0, count = _cachedComponents.Length; i < count; i++)
            {
                _cachedComponents[i].Deactivate();
            }
        }

        public void ReturnToPool(Transform poolHeap, bool moveToScrapyardLocation)
        {
            // The push deactivates the object, so a second call before the next Pop does nothing
            // and cannot push it twice.
            if (Active)
            {
                _stack.Push(this, poolHeap, moveToScrapyardLocation);
            }
        }
    }
}

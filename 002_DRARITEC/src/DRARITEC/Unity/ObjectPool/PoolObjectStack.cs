/*
 * Holds the idle clones of one original in last-in-first-out order and creates new ones when
 * filled or when popped while empty. Each new clone is placed, initialized, counted and announced
 * through PoolObjectCreated. A pushed clone is deactivated and parked under a heap, at the
 * scrapyard position or at the scene root.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    public sealed class PoolObjectStack
    {
        /// <summary>
        /// Starts at 0 and grows by one for each clone created here, so it counts clones rather
        /// than limiting them.
        /// </summary>
        public int StackCapacity;

        private static readonly Vector3 ScrapyardLocation = new Vector3(-1024.0f, -1024.0f, 0.0f);

        private readonly Stack<PoolObject> _poolObjectStack;

        public event Action<PoolObjectStack, PoolObject> PoolObjectCreated;

        public int ObjectCount => _poolObjectStack.Count;

        public GameObject Original { get; private set; }

        public PoolObjectStack(GameObject original, int capacity, int size)
        {
            Original = original;
            // Sets only the initial storage: capacity 100 with size 0 gives 100, and capacity -5
            // with size -10 gives 5. The stack grows past it.
            _poolObjectStack = new Stack<PoolObject>(Mathf.Abs(Mathf.Max(capacity,  size)));
        }

        public void FillStack(int instanceCount, Transform poolHeap, bool addDontDestroyOnLoad = false,
            bool moveToScrapyardLocation = false)
        {
            for (int i = 0; i < instanceCount; i++)
            {
                var po = CreatePoolOject(poolHeap, addDontDestroyOnLoad, moveToScrapyardLocation);
                po.Deactivate();
                _poolObjectStack.Push(po);
            }
        }

        public PoolObject Pop(Transform poolHeap)
        {
            return _poolObjectStack.Count > 0 ? _poolObjectStack.Pop() : CreatePoolOject(poolHeap, false, false);
        }

        public void Push(PoolObject poolObject, Transform poolHeap, bool moveToScrapyardLocation)
        {
            poolObject.Deactivate();

			// A destroyed clone is dropped rather than pushed, after its behaviours have already
			// been deactivated.
			if (poolObject.Instance == null)
			{
				Debug.LogWarning("Attic tried to break");
				return;
			}
			
            var t = poolObject.Instance.transform;

            // The scrapyard position applies only without a heap and keeps the current parent.
            // With no heap and no scrapyard, SetParent(null) moves the clone to the scene root.
            if (poolHeap == null && moveToScrapyardLocation)
            {
                t.localPosition = ScrapyardLocation;
            }
            else
            {
                t.SetParent(poolHeap, false);
                t.localPosition = Vector3.zero;
            }

            _poolObjectStack.Push(poolObject);
        }

        private PoolObject CreatePoolOject(Transform poolHeap, bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
        {
            var po = new PoolObject(this);
            var t = po.Instance.transform;
            if (poolHeap == null)
            {
                if (addDontDestroyOnLoad)
                {
                    UnityEngine.Object.DontDestroyOnLoad(po.Instance);
                }

                if (moveToScrapyardLocation)
                {
                    t.localPosition = ScrapyardLocation;
                }
            }
            else
            {
                t.SetParent(poolHeap, false);
                t.localPosition = Vector3.zero;
            }

            po.Initialize();
            ++this.StackCapacity;
            // Raised without a null check, so a subscriber must exist before any clone is made;
            // PoolManager adds one in CreateStack.
            this.PoolObjectCreated(this, po);
            return po;
        }
    }
}

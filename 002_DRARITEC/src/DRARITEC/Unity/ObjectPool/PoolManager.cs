/*
 * Lends out reusable clones of originals and takes them back, keeping one PoolObjectStack per
 * original, keyed by the original's instance id. Pop finds or lazily creates the stack, takes an
 * idle clone or makes a new one, places it and may activate it. Push sends a clone back through
 * PoolObject.ReturnToPool. Each stack's creation event fills a map from clone instance id to
 * PoolObject, which Push(GameObject) and IsObjectRegistered search. Idle clones can be parked
 * under a hidden heap object that persists across scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    public sealed class PoolManager : IPoolManager
    {
        private const int DefaultStackCapacity = 100;
        private const int DefaultStackSize = 0;

        private Transform _poolHeap;
        /// <summary>
        /// Records the stack's StackCapacity, read before this Pop: the number of clones created so
        /// far, not counting one this Pop may create. Clear does not empty it.
        /// </summary>
        public readonly Dictionary<GameObject, int> OriginalsCount = new Dictionary<GameObject, int>();

        private readonly Dictionary<int, PoolObjectStack> _stacksByOriginal = new Dictionary<int, PoolObjectStack>();

        /// <summary>
        /// Keyed by each clone's instance id and filled by the handler added in CreateStack, so it
        /// holds every clone created since the last Clear.
        /// </summary>
        private readonly Dictionary<int, PoolObject> _poolObjectsByInstance = new Dictionary<int, PoolObject>();

        public PoolManager()
        {
            var poolHeapObject = new GameObject("PoolHeap");
            // Clones under this inactive object are inactive in the hierarchy, and
            // DontDestroyOnLoad keeps the heap and its children across scene loads.
            poolHeapObject.SetActive(false);
            Object.DontDestroyOnLoad(poolHeapObject);
            _poolHeap = poolHeapObject.transform;

            _poolHeap.position = new Vector3(0.0f, 0.0f, -1000);
        }

        public PoolObject Pop(GameObject original, Vector3 localPosition, Transform parent = null, bool activate = true)
        {
            var originalInstanceId = original.GetInstanceID();
            if (!_stacksByOriginal.ContainsKey(originalInstanceId))
            {
                _stacksByOriginal[originalInstanceId] = CreateStack(original, DefaultStackCapacity, DefaultStackSize);
            }

            if (OriginalsCount.ContainsKey(original))
            {
                OriginalsCount[original] = _stacksByOriginal[originalInstanceId].StackCapacity;
            }
            else
            {
                OriginalsCount.Add(original, _stacksByOriginal[originalInstanceId].StackCapacity);
            }

            // A newly made clone starts under the heap when a parent is given and at the scene
            // root otherwise; it is reparented just below.
            var po = _stacksByOriginal[originalInstanceId].Pop(parent != null ? _poolHeap : null);

            // A destroyed clone compares equal to null in Unity, so it skips placement but is
            // still returned.
            if (po.Instance != null)
            {
                var t = po.Instance.transform;

                if (parent != null)
                {
                    t.SetParent(parent, false);
                }
                else if (po.Instance.transform.parent != null)
                {
                    t.SetParent(null, false);
                }

                // Local position, rotation and scale are relative to the parent, or to the world
                // at the root.
                t.localPosition = localPosition;
                t.localRotation = Quaternion.identity;
                t.localScale = Vector3.one;
            }

            // With activate false, Active stays false and ReturnToPool ignores the clone.
            if (activate)
            {
                po.Activate();
            }

            return po;
        }

        public PoolObject Pop(GameObject original)
        {
            return Pop(original, Vector3.zero, null);
        }

        public PoolObject Pop(GameObject original, bool activate)
        {
            return Pop(original, Vector3.zero, null, activate);
        }

        /// <summary>
        /// Only clones created by this manager's stacks since the last Clear are found; anything
        /// else just logs a warning.
        /// </summary>
        public void Push(GameObject gameObject, bool moveToHeap = true, bool moveToScrapyardLocation = false)
        {
            var instanceId = gameObject.GetInstanceID();
            if (_poolObjectsByInstance.ContainsKey(instanceId))
            {
                _poolObjectsByInstance[instanceId].ReturnToPool(moveToHeap ? _poolHeap : null, moveToScrapyardLocation);
            }
            else
            {
                Debug.LogWarning("Object is not registered", gameObject);
            }
        }

        public void Push(PoolObject poolObject, bool moveToHeap = true, bool moveToScrapyardLocation = false)
        {
            poolObject.ReturnToPool(moveToHeap ? _poolHeap : null, moveToScrapyardLocation);
        }

        public void Clear(bool destroyObjectsInHeap = false)
        {
            // Clones already handed out keep their old stacks, so Push(PoolObject) still works for
            // them but Push(GameObject) warns.
            _poolObjectsByInstance.Clear();
            _stacksByOriginal.Clear();

            if (!destroyObjectsInHeap)
            {
                return;
            }

            // Only clones parked under the heap are destroyed. Object.Destroy is deferred to the
            // end of the frame, so the loop sees an unchanged hierarchy.
            foreach (Transform storedTransform in _poolHeap)
            {
                Object.Destroy(storedTransform.gameObject);
            }
        }

        public bool IsObjectRegistered(GameObject original)
        {
            // Searches clone instance ids, so this returns true only for clones made by this
            // manager's stacks.
            return _poolObjectsByInstance.ContainsKey(original.GetInstanceID());
        }

        /// <summary>
        /// An existing stack is topped up to data.ObjectCount idle clones; for example, 3 idle and
        /// ObjectCount 10 creates 7. Clones in use don't count. A new stack is built with
        /// data.Capacity and filled with ObjectCount clones.
        /// </summary>
        public void PreloadStacks(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true,
            bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
        {
            foreach (var data in preloadData)
            {
                var originalInstanceID = data.Original.GetInstanceID();
                if (_stacksByOriginal.TryGetValue(originalInstanceID, out PoolObjectStack stack))
                {
                    if (stack.ObjectCount < data.ObjectCount)
                    {
                        stack.FillStack(data.ObjectCount - stack.ObjectCount, moveToHeap ? _poolHeap : null, addDontDestroyOnLoad, moveToScrapyardLocation);
                    }
                }
                else
                {
                    stack = CreateStack(data.Original, data.Capacity, data.ObjectCount);
                    stack.FillStack(data.ObjectCount, moveToHeap ? _poolHeap : null, addDontDestroyOnLoad, moveToScrapyardLocation);
                }
            }
        }

        /// <summary>
        /// Same work as PreloadStacks, but it yields once per entry, so a coroutine spreads entries
        /// over frames.
        /// </summary>
        public IEnumerator PreloadStacksAsync(IEnumerable<PoolPreloadData> preloadData, bool moveToHeap = true,
            bool addDontDestroyOnLoad = false, bool moveToScrapyardLocation = false)
        {
            foreach (var data in preloadData)
            {
                var originalInstanceID = data.Original.GetInstanceID();
                if (_stacksByOriginal.TryGetValue(originalInstanceID, out PoolObjectStack stack))
                {
                    if (stack.ObjectCount < data.ObjectCount)
                    {
                        stack.FillStack(data.ObjectCount - stack.ObjectCount, moveToHeap ? _poolHeap : null, 
                            addDontDestroyOnLoad, moveToScrapyardLocation);
                    }
                }
                else
                {
                    stack = CreateStack(data.Original, data.Capacity, data.ObjectCount);
                    stack.FillStack(data.ObjectCount, moveToHeap ? _poolHeap : null, addDontDestroyOnLoad, moveToScrapyardLocation);
                }

                yield return null;
            }
        }

        private PoolObjectStack CreateStack(GameObject original, int stackCapacity = DefaultStackCapacity,
            int preloadObjectCount = DefaultStackSize)
        {
            var stack = new PoolObjectStack(original, stackCapacity, preloadObjectCount);
            // Dictionary.Add throws if an instance id repeats.
            stack.PoolObjectCreated += (stack1, pObj) => { _poolObjectsByInstance.Add(pObj.Instance.GetInstanceID(), pObj); };
            _stacksByOriginal[original.GetInstanceID()] = stack;
            return stack;
        }
    }
}

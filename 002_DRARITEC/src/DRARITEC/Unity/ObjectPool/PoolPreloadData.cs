/*
 * Serializable entry pairing an original GameObject with capacity and object-count values for pool
 * preloading.
 */
using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
    [System.Serializable]
	public class PoolPreloadData
	{
		public GameObject Original;
		public int Capacity;
		public int ObjectCount;
        public PoolPreloadData(GameObject obj)
        {
            Original = obj;
        }
	}
}

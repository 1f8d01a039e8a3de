/*
 * Supplies PoolPreloadData entries, the type that IPoolManager's PreloadStacks accepts.
 */
using System.Collections.Generic;

namespace DRARITEC.Unity.ObjectPool
{
    public interface IPreloadDataSource
    {
        IEnumerable<PoolPreloadData> PoolPreloadData { get; }
    }
}

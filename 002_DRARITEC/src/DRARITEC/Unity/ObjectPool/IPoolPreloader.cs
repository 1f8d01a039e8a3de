/*
 * Synchronous counterpart of IAsyncPoolPreloader: its Preload method returns nothing.
 */
namespace DRARITEC.Unity.ObjectPool
{
    public interface IPoolPreloader
    {
        void Preload();
    }
}

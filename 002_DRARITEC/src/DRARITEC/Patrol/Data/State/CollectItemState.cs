/*
 * Plain record of a collected item: name, Star value and collectable type.
 */
using DRARITEC.Patrol.Collectables;

namespace DRARITEC.Patrol.Data.State
{
    public class CollectItemState
    {
        public string Name;
        public int Star;
        public CollectableType CollectableType;
    }
}

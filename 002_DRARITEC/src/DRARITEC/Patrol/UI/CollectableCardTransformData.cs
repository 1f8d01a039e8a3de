/*
 * Holds a card panel's recorded starting position and depth for restoring.
 */
namespace DRARITEC.Patrol.UI
{
    using UnityEngine;

    public class CollectableCardTransformData
    {
        public Vector2 Position;
        public int Depth;
    }
}

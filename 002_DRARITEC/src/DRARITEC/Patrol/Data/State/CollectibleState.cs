/*
 * Saved record of one collectible in the encyclopedia collection: whether it has been found, when
 * it was first caught, and its star count.
 */
using System;
using System.Runtime.Serialization;

namespace DRARITEC.Patrol.Data.State
{
    [DataContract]
    public class CollectibleState : StateBase
    {
        [DataMember(IsRequired = true)]
        public CollectionState CollectionState;
        
        [DataMember (IsRequired = true)]
        public DateTime CaughtDateTime;
        
        [DataMember(IsRequired = true)]
        public int Stars;
        
        public CollectibleState(string name) : base(name)
        {
            // New entries start as not found until InitRangeElement runs.
            CollectionState = CollectionState.NotFound;
        }
        
        /// <summary>
        /// Stamps CaughtDateTime with local time only on the first find and always overwrites
        /// Stars, so a repeat call keeps the first catch time.
        /// </summary>
        public void InitRangeElement(int stars = 0)
        {
            //if element catch for first time
            if (CollectionState != CollectionState.Found)
            {
                CaughtDateTime = DateTime.Now;
                CollectionState = CollectionState.Found;
            }
            
            Stars = stars;
        }
    }
}

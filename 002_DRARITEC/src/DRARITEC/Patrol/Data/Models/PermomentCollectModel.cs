using DRARITEC.Patrol.Collectables;
using DRARITEC.Patrol.Data.State;

namespace DRARITEC.Patrol.Data.Models
{
    /// <summary>
    /// Holds the collectible caught while the inventory was full, until the player buys more slots
    /// or gives it up. It lives for the session only.
    /// </summary>
    public class PermomentCollectModel
    {
        private CollectItemState _item;

        public bool IsActivatePermoment
        {
            get { return _item != null; }
        }

        /// <summary>
        /// Replaces any item already held.
        /// </summary>
        public void SetItemToPermomentModel(string name, int star, CollectableType collectableType)
        {
            _item = new CollectItemState
            {
                Name = name,
                Star = star,
                CollectableType = collectableType
            };
        }

        /// <summary>
        /// Null when nothing is held.
        /// </summary>
        public CollectItemState GetItemToPermomentModel()
        {
            return _item;
        }

        public void ClearPermomentItem()
        {
            _item = null;
        }
    }
}

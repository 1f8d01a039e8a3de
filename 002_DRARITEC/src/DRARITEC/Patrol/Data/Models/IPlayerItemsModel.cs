using System;
using DRARITEC.Patrol.Data.Collections;

namespace DRARITEC.Patrol.Data.Models
{
    public interface IPlayerItemsModel
	{
		ILimitedItemCollection Inventory { get; }

		event Action IncreaseSuccess;
        event Action IncreaseFailed;

        /// <summary>
        /// Сколько использований камеры доступно в данной мансарде
        /// </summary>
        int GetCameraChargesCount { get; }

        /// <summary>
        /// Сколько использований серпа доступно в данной мансарде
        /// </summary>
        int GetSickleChargesCount { get; }

		int GetConcreteItemQuantity(string itemId);
		int GetCollectableGroupItemsQuantity(string groupID);

		int GetPriceToIncreaseCapacity { get; }
        /// <summary>
        /// count defaults to 8, isStoreOn to true and isCollectAfter to false. Returns void, so
        /// IncreaseSuccess and IncreaseFailed are the only outcome signals.
        /// </summary>
        void IncreaseInventoryCapacity(int count = 8, bool isStoreOn = true, bool isCollectAfter = false);
    }
}

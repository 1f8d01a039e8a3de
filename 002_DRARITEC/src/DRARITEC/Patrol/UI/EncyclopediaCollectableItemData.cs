/*
 * Plain data for one collectable cell in the collectables grid.
 */
using System.Collections.Generic;

namespace DRARITEC.Patrol.UI
{
	public class EncyclopediaCollectableItemData
	{
		public string CollectableGroupID;
		public List<int> Stars;
		public string SpriteName;
	}
}

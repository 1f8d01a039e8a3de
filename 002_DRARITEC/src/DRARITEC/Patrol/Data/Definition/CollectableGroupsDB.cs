/*
 * Asset of collectible groups, with views by group type and lookups by group name or contained
 * item id. Each lookup returns the first match or null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition
{
    [CreateAssetMenu(menuName = "DB/CollectableGroupsDB")]
    public class CollectableGroupsDB : ScriptableObject
    {
        public CollectibleGroup[] CollectibleGroups;

        /// <summary>
        /// Each access filters again and builds a new array.
        /// </summary>
        public IEnumerable<CollectibleGroup> Familiars => CollectibleGroups.Where(x => x.GroupType == CollectibleGroup.CollectibleGroupType.Familiars).ToArray();
        public IEnumerable<CollectibleGroup> Plants => CollectibleGroups.Where(x => x.GroupType == CollectibleGroup.CollectibleGroupType.Plants).ToArray();

        public CollectibleGroup GetByID(string id)
        {
            return CollectibleGroups.FirstOrDefault(x => x.Name == id);
        }
        
        public CollectibleGroup GetByItemID(string id)
        {
            return CollectibleGroups.FirstOrDefault(x => x.ItemsId.Any(y=> y == id));
        }
    }
}

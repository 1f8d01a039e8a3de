/*
 * Gives read-only enumeration access to a list of integers that is serialized in a
 * ScriptableObject asset.
 */
namespace DRARITEC.Patrol.Data.Definition
{
    using global::System.Collections.Generic;
    using UnityEngine;

    [CreateAssetMenu(menuName = "DB/UpInventorySetting")]
    public class UpInventorySettings : ScriptableObject
    {
        [SerializeField]
        private int[] _hardToUpInventoryList;

        public IEnumerable<int> HardToUpInventory
        {
            get { return _hardToUpInventoryList; }
        }
    }
}

/*
 * Editor-created asset holding the upgrade definition of each shop and a lookup by shop ID.
 */
using UnityEngine;
using System.Linq;
using DRARITEC.Patrol.Data.Definition;

namespace DRARITEC.Patrol.InteractiveObject
{
    [CreateAssetMenu(menuName = "DB/ShopsDB")]
    public class ShopsDB : ScriptableObject
    {
        [SerializeField] private ShopUpgradeDefinition[] _shopUpgrades;

        #region Properties
        public ShopUpgradeDefinition[] ShopUpgradeDefinitions { get { return _shopUpgrades; } }
        #endregion

        #region Public Methods
        public DRARITEC.Patrol.Data.Definition.ShopUpgradeDefinition GetShopUpgradesData(DRARITEC.Patrol.Data.Definition.ShopID shopID)
        {
            // Takes the first definition whose ShopID matches; if none does, an error is logged
            // and null is returned, so callers must handle null.
            ShopUpgradeDefinition data = _shopUpgrades.FirstOrDefault(x => x.ShopID == shopID);
            if(data == null)
            {
                Debug.LogError("Can't find shop upgrade data for ID=" + shopID);
            }
            return data;
        }
        #endregion 
    }
}

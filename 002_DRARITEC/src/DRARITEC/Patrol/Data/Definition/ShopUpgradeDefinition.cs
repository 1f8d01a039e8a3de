/*
 * Serializable record, filled in the editor, pairing a shop ID with a hard shop level requirement
 * and an array of hard currency amounts for upgrades.
 */
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition
{
    [global::System.Serializable]
    public class ShopUpgradeDefinition
    {
        [SerializeField] private ShopID _shopID;
        [SerializeField] private int _hardShopLevelRequirement;
        [SerializeField] private int[] _upgradeInvestmentRequiredCurrencyHard;
        #region Properties
        public ShopID ShopID { get { return _shopID; } }
        public int HardShopLevelRequirement { get { return _hardShopLevelRequirement; } }
        /// <summary>
        /// Returns the serialized array itself, so changes made through it alter the stored data.
        /// </summary>
        public int[] UpgradeInvestmentRequiredCurrencyHard { get { return _upgradeInvestmentRequiredCurrencyHard; } }
        #endregion
    }
}

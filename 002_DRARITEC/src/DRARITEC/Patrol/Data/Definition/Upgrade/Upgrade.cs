/*
 * Serializable definitions for discount upgrades and item requirements. A discount upgrade is a
 * string ID plus its levels, and each level pairs a discount percent with the amount of currency
 * that has to be spent to reach it.
 */
namespace DRARITEC.Patrol.Data.Definition.Upgrade
{
    using Data.State;
    using global::System;
    using UnityEngine;

    [Serializable]
    public class DiscountLevelDefinition
    {
        public int DiscountPercent;
        public int CurrencySpentRequirement;
    }

    [Serializable]
    public class DiscountUpgradeDefinition
    {
        public string ID;
        public DiscountLevelDefinition[] DiscountLevelDefinitions;
    }

    [Serializable]
    public class ItemRequirementDefinition
    {
        public InventoryType Type;
        public string ItemName;
        public int Quantity;
    }

    [CreateAssetMenu(menuName = "DB/Upgrade")]
    public class UpgradeDB : ScriptableObject
    {
        public DiscountUpgradeDefinition[] DiscountUpgrades;
    }
}

/*
 * Holds the asset definitions for location unlocks and staged location upgrades: quest text,
 * image, requirements, soft currency cost and duration. Each lookup returns the first definition
 * with the requested ID. If none matches, it logs an error and returns null, so callers have to
 * handle null.
 */
namespace DRARITEC.Patrol.Data.Definition
{
    using global::System;
    using global::System.Linq;
    using UnityEngine;

    [Serializable]
    public class LocationUnlockDefinition
    {
        public string Name;
        public UnlockID ID;
        /// <summary>
        /// ID of the location this unlock belongs to; it is a separate field from the unlock's own
        /// ID.
        /// </summary>
        public UnlockID LocationId;
        public string QuestTitle;
        public string QuestMessage;
        [ImageName]
        public string TextureName;
        public bool InitialUnlocked;
        /// <summary>
        /// Each requirement pairs a string ID with the quantity needed.
        /// </summary>
        public UnlockRequirementDefinition[] Requirements;
        public int CurrencySoft;
        public int TimeInMins;
    }

    [Serializable]
    public class LocationUpgradeDefinition
    {
        public string Name;
        public LocationUpgradeID ID;
        public UnlockID LocationSceneID;
        public UnlockID LocationID;
        [ImageName]
        public string TextureName;
        /// <summary>
        /// One entry per upgrade stage, and each stage has its own quest text, requirements, cost
        /// and duration.
        /// </summary>
        public LocationUpgradeLevelDefinition[] UpgradeLevels;
    }

    [Serializable]
    public class LocationUpgradeLevelDefinition
    {
        public string QuestTitle;
        public string QuestMessage;
        public UnlockRequirementDefinition[] Requirements;
        public int CurrencySoft;
        public int TimeInMins;
    }

    [Serializable]
    public class UnlockRequirementDefinition
    {
        public string ID;
        public int Quantity;
    }

    [CreateAssetMenu(menuName = "DB/UnlocksDB")]
    public class UnlocksDB : ScriptableObject
    {
        public LocationUnlockDefinition[] LocationUnlocks;
        public LocationUpgradeDefinition[] LocationUpgrades;

        /// <summary>
        /// On a missing ID this logs an error and still returns null; it does not throw.
        /// </summary>
        public LocationUnlockDefinition GetLocationUnlockData(UnlockID id)
        {
            var locationUnlockData = LocationUnlocks.FirstOrDefault(x => x.ID == id);

            if (locationUnlockData == null)
            {
                Debug.LogError("Can't find requested location unlock by id!");
            }

            return locationUnlockData;
        }

        /// <summary>
        /// Same contract as GetLocationUnlockData: the first match, or a logged error and null.
        /// </summary>
        public LocationUpgradeDefinition GetLocationUpgradeData(LocationUpgradeID id)
        {
            var locationUpgradeData = LocationUpgrades.FirstOrDefault(x => x.ID == id);
            if (locationUpgradeData == null)
            {
                Debug.LogError("Can't find requested location upgrade by id!");
            }

            return locationUpgradeData;
        }
    }
}

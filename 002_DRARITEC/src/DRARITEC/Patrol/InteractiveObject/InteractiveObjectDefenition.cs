/*
 * Holds editor-authored tables that tie interactive object IDs to a teleport destination and to
 * type-specific IDs, and answers lookups in both directions. Each lookup is a linear scan that
 * takes the first match. A missing entry is logged and answered with a fixed fallback instead of
 * an exception, so callers always get a value. When one ID appears in several tables, the order
 * Npcs, Unlocks, LocationUpgrades, Shops, Shops2D decides which entry wins.
 */
using System.Linq;

using DRARITEC.Patrol.QuestScenarios.Actions;

using UnityEngine;

namespace DRARITEC.Patrol.InteractiveObject {
    // ReSharper disable once InconsistentNaming
    public class InteractiveObjectDefenitionBase {
        /// <summary>
        /// The definition arrays below are concatenated as this base type, so each definition type
        /// derives from it and shares these two fields.
        /// </summary>
        public Teleport Teleport;
        public InteractiveObjectID InteractiveObjectID;
    }

    [CreateAssetMenu(menuName = "DB/InteractiveObjectsDB")]
    public class InteractiveObjectsDB : ScriptableObject {
        public NpcDefinition[] Npcs;
        public UnlockDefinition[] Unlocks;
        public LocationUpgradeDefinition[] LocationUpgrades;
        public ShopDefinition[] Shops;
        public Shop2DDefinition[] Shops2D;

        public Teleport GetTeleportByInteractiveID(InteractiveObjectID id) {
            // The Npcs are cast to the base type so that the other arrays can be chained onto one
            // sequence. If an ID is listed in both Npcs and Shops, the Npc entry's teleport is
            // returned.
            InteractiveObjectDefenitionBase result = Npcs.Select(x => x as InteractiveObjectDefenitionBase)
                .Concat(Unlocks)
                .Concat(LocationUpgrades)
                .Concat(Shops)
                .Concat(Shops2D)
                .FirstOrDefault(x => x.InteractiveObjectID == id);

            // No match gives Teleport.EMPTY, not null.
            return result == null ? Teleport.EMPTY : result.Teleport;
        }

        public InteractiveObjectType GetInteractiveObjectType(InteractiveObjectID id) {
            if (Npcs.Any(x => x.InteractiveObjectID == id)) {
                return InteractiveObjectType.Npc;
            }

            if (Unlocks.Any(x => x.InteractiveObjectID == id)) {
                return InteractiveObjectType.Unlock;
            }

            if (LocationUpgrades.Any(x => x.InteractiveObjectID == id)) {
                return InteractiveObjectType.LocationUpgrade;
            }

            if (Shops.Any(x => x.InteractiveObjectID == id)) {
                return InteractiveObjectType.Shop;
            }

            if (Shops2D.Any(x => x.InteractiveObjectID == id)) {
                return InteractiveObjectType.Shop2D;
            }

            // An unknown ID is reported as Npc after the warning, so callers handle it as an NPC.
            Debug.LogWarning("Can't find interactive object with ID=" + id);
            return InteractiveObjectType.Npc;
        }

        public Data.Definition.UnlockID GetUnlockID(InteractiveObjectID id) {
            UnlockDefinition result = Unlocks.FirstOrDefault(x => x.InteractiveObjectID == id);
            if (result != null) {
                return result.UnlockID;
            }

            Debug.LogError("Can't find interactive object of type Unlock with ID=" + id);
            // Each forward lookup below falls back to a fixed value of its own type after logging
            // an error.
            return Data.Definition.UnlockID.UL_City;
        }

        public Data.Definition.LocationUpgradeID GetLocationUpgradeID(InteractiveObjectID id) {
            LocationUpgradeDefinition result = LocationUpgrades.FirstOrDefault(x => x.InteractiveObjectID == id);
            if (result != null) {
                return result.LocationUpgradeID;
            }

            Debug.LogError("Can't find interactive object of type LocationUpgrade with ID=" + id);
            return Data.Definition.LocationUpgradeID.Nothing;
        }

        public Data.Definition.ShopID GetShopID(InteractiveObjectID id) {
            ShopDefinition result = Shops.FirstOrDefault(x => x.InteractiveObjectID == id);
            if (result != null) {
                return result.ShopID;
            }

            Debug.LogError("Can't find interactive object of type Shop with ID=" + id);
            return Data.Definition.ShopID.Main;
        }

        public string GetShop2DID(InteractiveObjectID id) {
            Shop2DDefinition result = Shops2D.FirstOrDefault(x => x.InteractiveObjectID == id);
            if (result != null) {
                return result.Shop2DID;
            }

            Debug.LogError("Can't find interactive object of type Shop2D with ID=" + id);
            // The 2D shop ID is a plain string, so a miss returns an empty string.
            return string.Empty;
        }

        public InteractiveObjectID GetInteractiveObjectID(Data.Definition.UnlockID unlockID) {
            UnlockDefinition result = Unlocks.FirstOrDefault(x => x.UnlockID == unlockID);
            if (result == null) {
                Debug.LogError("Can't find unlock with ID=" + unlockID);
                // The reverse lookups fall back to this fixed ID when the unlock or upgrade is not
                // listed.
                return InteractiveObjectID.NPC_Alyonka;
            }

            return result.InteractiveObjectID;
        }

        public InteractiveObjectID GetInteractiveObjectID(Data.Definition.LocationUpgradeID locationUpgradeID) {
            LocationUpgradeDefinition result = LocationUpgrades.FirstOrDefault(x => x.LocationUpgradeID == locationUpgradeID);
            if (result == null) {
                Debug.LogError("Can't find location upgrade with ID=" + locationUpgradeID);
                return InteractiveObjectID.NPC_Alyonka;
            }

            return result.InteractiveObjectID;
        }
    }
}

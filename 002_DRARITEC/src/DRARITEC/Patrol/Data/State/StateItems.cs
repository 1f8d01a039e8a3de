/*
 * Declares data-contract classes for saved game state: daily-quest collectible targets, inventory
 * item identity, location upgrade progress, active spells, messages and offers. They are plain
 * field or property bags; only InventoryId adds validation and value equality. The version
 * converters build or reshape JSON matching some of them, such as LocationUpgradesState entries,
 * an empty SpellActive list, and OfferState's PurchaseTime and OfferStatus.
 */
using System;
using System.Runtime.Serialization;
using DRARITEC.Patrol.Data.Definition;
using DRARITEC.Patrol.Interactivity.Character;
using DRARITEC.Patrol.Magic;
using UnityEngine;

namespace DRARITEC.Patrol.Data.State
{
    [DataContract]
    [Serializable]
    public class CollectibleParamForDailyQuests
    {
        public CollectibleParamForDailyQuests()
        { }

        public CollectibleParamForDailyQuests(InventoryId id, int quantity)
        {
            Id = id;
            Quantity = quantity;
        }

        /// <summary>
        /// Targets by unlock group and turns CheckByUnlockID on, while CheckByLocation stays false.
        /// </summary>
        public CollectibleParamForDailyQuests(InventoryId id, int quantity, UnlockID groupUnlockIDTargets)
        {
            Id = id;
            Quantity = quantity;
            GroupUnlockIDTargets = groupUnlockIDTargets;
            CheckByUnlockID = true;
        }

        /// <summary>
        /// Targets by location and turns CheckByLocation on; the two-argument form leaves both
        /// checks off.
        /// </summary>
        public CollectibleParamForDailyQuests(InventoryId id, int quantity, Location locationTargets)
        {
            Id = id;
            Quantity = quantity;
            LocationTargets = locationTargets;
            CheckByLocation = true;
        }

        [DataMember(IsRequired = true)]
        [EnumFlags]
        public UnlockID GroupUnlockIDTargets;

        [DataMember(IsRequired = true)]
        [EnumFlags]
        public Location LocationTargets;

        [DataMember(IsRequired = true)]
        public bool CheckByUnlockID;

        [DataMember(IsRequired = true)]
        public bool CheckByLocation;

        [DataMember(IsRequired = true)]
        public InventoryId Id;

        [DataMember(IsRequired = true)]
        public int Quantity;
    }


    [DataContract]
    [Serializable]
    public class InventoryId
    {
        public InventoryId()
        {}

        /// <summary>
        /// Rejects a null or empty name with an exception and clamps stars into 0 to 4 with a
        /// warning; for example, 7 becomes 4 and -2 becomes 0.
        /// </summary>
        public InventoryId(InventoryType type, string name, int stars = 1)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new Exception("Inventory id name = null");
            }
            Type = type;
            Name = name;
            if (stars > 4)
            {
                Debug.LogWarning("Setting stars > 4");
                Stars = 4;
            }
            else if (stars < 0)
            {
                Debug.LogWarning("Setting stars < 0");
                Stars = 0;
            }
            else
            {
                Stars = stars;
            }
        }

		/// <summary>
		/// Anything that is not an InventoryId, including null, compares unequal. Two InventoryIds
		/// are equal when their GetHashCode values match, which combine Type, Name and Stars.
		/// </summary>
		public override bool Equals(object obj)
        {
            if (!(obj is InventoryId))
            {
				return ReferenceEquals(obj, this);
            }

            var id = obj as InventoryId;
            return id.GetHashCode() == GetHashCode();
        }

        /// <summary>
        /// The fields are public and mutable, so changing one after the id is used as a dictionary
        /// or set key changes its hash.
        /// </summary>
        public override int GetHashCode()
        {
            // Arithmetic wraps on overflow instead of throwing, and a null Name contributes 0. For
            // Type 2 and Stars 1 the value is ((2*397) ^ nameHash) * 397 ^ 1.
            unchecked
            {
                int hashCode = (int)Type;
                hashCode = (hashCode*397) ^ (Name == null ? 0 : Name.GetHashCode());
                hashCode = (hashCode*397) ^ (Stars);
                return hashCode;
            }
        }

        [DataMember(IsRequired = true)]
        public InventoryType Type;

        [DataMember(IsRequired = true)]
        public string Name;

        [DataMember(IsRequired = true)]
        public int Stars;
    }

    [DataContract]
    [Serializable]
    public class LocationUpgradesState
    {
        public LocationUpgradesState()
        {}
        
        [DataMember(IsRequired = true)]
        public LocationUpgradeID ID { get; set; }

        [DataMember(IsRequired = true)]
        public LocationUpgradeState LocationUpgradeState { get; set; }

        [DataMember(IsRequired = true)]
        public int Level { get; set; }

        [DataMember(IsRequired = true)]
        public int MaxLevel { get; set; }

        [DataMember(IsRequired = true)]
        public UnlockID UnlockId { get; set; }
        
        [DataMember(IsRequired = true)]
        public UnlockID SceneUnlockId { get; set; }
        
        /// <summary>
        /// The 0-to-1 converter stores DateTime.MinValue here for a freshly granted attic upgrade.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTime CompleteDateTime { get; set; }
    }

    /// <summary>
    /// Unlike its neighbours it lacks [Serializable]; only the data contract applies.
    /// </summary>
    [DataContract]
    public class SpellActive
    {
        public SpellActive()
        {}

        [DataMember(IsRequired = true)]
        public SpellType SpellType;

        [DataMember(IsRequired = true)]
        public DateTime SpellStart;
    }

    [DataContract]
    [Serializable]
    public class Message
    {
        public Message()
        {}

        public Message(string id, string sender, RecencyStatus status, string text)
        {
            Sender = sender;
            Text = text;
            Status = status;
            Id = id;
        }

        [DataMember(IsRequired = true)]
        public string Id;

        [DataMember(IsRequired = true)]
        public string Sender;

        [DataMember(IsRequired = true)]
        public RecencyStatus Status;

        [DataMember(IsRequired = true)]
        public string Text;
    }
    [DataContract]
    [Serializable]
    public class OfferState
    {
        public OfferState()
        { }

        [DataMember(IsRequired = true)]
        public string StoreId;

        [DataMember(IsRequired = true)]
        public int Priority;

        /// <summary>
        /// Set by the 2-to-3 converter from the former IsCurrentActive and IsActive flags.
        /// </summary>
        [DataMember(IsRequired = true)]
        public UI.OfferStatus OfferStatus;

        [DataMember(IsRequired = true)]
        public DateTime TimeOffersStart;
        /// <summary>
        /// Old saves receive DateTime.MinValue here from the 0-to-1 converter.
        /// </summary>
        [DataMember(IsRequired = true)]
        public DateTime PurchaseTime;
        [DataMember(IsRequired = true)]
        public bool IsBought;
    }
}

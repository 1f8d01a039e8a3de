/*
 * Tracks, per showcase ID, how much soft currency the player has spent and the discount level that
 * spending has earned. Saved DiscountState entries hold the progress, while the DiscountUpgrades
 * entries in UpgradeDB supply each level's discount percent and spending threshold. Both are
 * matched by ID with a linear search on every call. OnInjected must run before any other member,
 * because it binds the state list and adds missing entries. After that, SpendCurrencySoft is the
 * only method that changes progress and the only place DataUpdated is raised.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Data.Definition.Upgrade;
using DRARITEC.Patrol.Data.State;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Models
{
    public class DiscountModel : IDependent
    {
        /// <summary>
        /// Taken from the saved game state in OnInjected and null until then, so every lookup below
        /// needs injection to have finished first.
        /// </summary>
        private List<DiscountState> _discountStates;

        /// <summary>
        /// Starts with an empty delegate so it can be invoked with no subscribers and no null
        /// check.
        /// </summary>
        private event Action _dataUpdated = delegate { };

        public event Action DataUpdated
        {
            add { _dataUpdated += value; }
            remove { _dataUpdated -= value; }
        }

        [Dependency]
        public ISaveController SaveController { private get; set; }

        [Dependency]
        public UpgradeDB UpgradeDb { private get; set; }

        /// <summary>
        /// The state list is bound first because UpdateDiscountStates searches it and appends to
        /// it.
        /// </summary>
        public void OnInjected()
        {
            _discountStates = SaveController.GameState.DiscountStates;

            UpdateDiscountStates();
        }

        /// <summary>
        /// Adds the spent amount to the showcase total, then raises the level by at most one per
        /// call, even if several thresholds are passed. For example, with thresholds [0, 100, 300],
        /// Level 0 and a total of 80, spending 250 gives 330, which passes 100, so Level becomes 1;
        /// the 300 threshold is only checked on the next call. Subscribers are notified even when
        /// the level is unchanged, but not when either lookup fails.
        /// </summary>
        public void SpendCurrencySoft(string showcaseID, int currencySpent)
        {
            var discountState = _discountStates.FirstOrDefault(x => x.ID == showcaseID);
            if (discountState == null)
            {
                Debug.LogError("Can't find discount state for showcase with ID=" + showcaseID);
                return;
            }

            // Looked up only as a guard, so a showcase without definitions logs an error and keeps
            // its total unchanged.
            var upgradeData = UpgradeDb.DiscountUpgrades.FirstOrDefault(x => x.ID == showcaseID);
            if (upgradeData == null)
            {
                Debug.LogError("Can't find discount data for showcase with ID=" + showcaseID);
                return;
            }

            discountState.CurrencySoftSpentTotal += currencySpent;

            // The max-level test comes first so GetNextCurrencySoftSpentRequirement is never asked
            // for an index past the last definition.
            if (GetIfIsMaxLevel(showcaseID) == false &&
                discountState.CurrencySoftSpentTotal >= GetNextCurrencySoftSpentRequirement(showcaseID))
            {
                discountState.Level++;
            }

            _dataUpdated();
        }

        public int GetCurrencySoftSpentTotal(string showcaseID)
        {
            var discountState = _discountStates.FirstOrDefault(x => x.ID == showcaseID);
            if (discountState == null)
            {
                Debug.LogError("Can't find discount state for showcase with ID=" + showcaseID);
                return 0;
            }

            return discountState.CurrencySoftSpentTotal;
        }

        // -- DISCOUNTS --

        public bool GetIfIsMaxLevel(string showcaseID)
        {
            // A missing state or missing definitions count as maxed, which makes callers skip
            // next-level work. A showcase with N definitions is maxed at Level N - 1, the last
            // valid index.
            var discountState = _discountStates.FirstOrDefault(x => x.ID == showcaseID);
            if (discountState == null)
            {
                Debug.LogError("Can't find discount state for showcase with ID=" + showcaseID);
                return true;
            }

            var upgradeData = UpgradeDb.DiscountUpgrades.FirstOrDefault(x => x.ID == showcaseID);
            if (upgradeData == null)
            {
                Debug.LogError("Can't find discount data for showcase with ID=" + showcaseID);
                return true;
            }

            return discountState.Level == upgradeData.DiscountLevelDefinitions.Length - 1;
        }

        /// <summary>
        /// Uses the current level as an index into the definitions; a missing state falls back to
        /// level 0.
        /// </summary>
        public int GetCurrentDiscountPercent(string showcaseID)
        {
            var upgradeData = UpgradeDb.DiscountUpgrades.FirstOrDefault(x => x.ID == showcaseID);
            if (upgradeData == null)
            {
                Debug.LogError("Can't find discount data for showcase with ID=" + showcaseID);
                return 0;
            }

            return upgradeData.DiscountLevelDefinitions[GetCurrentDiscountLevel(showcaseID)].DiscountPercent;
        }

        /// <summary>
        /// Reads the definition one above the current level; the max-level guard keeps that index
        /// inside the array.
        /// </summary>
        public int GetNextDiscountPercent(string showcaseID)
        {
            if (GetIfIsMaxLevel(showcaseID))
            {
                Debug.LogError("Next level of discount requested while discount level is maxed for ID=" + showcaseID);
                return 0;
            }

            var upgradeData = UpgradeDb.DiscountUpgrades.FirstOrDefault(x => x.ID == showcaseID);
            if (upgradeData == null)
            {
                Debug.LogError("Can't find discount data for showcase with ID=" + showcaseID);
                return 0;
            }

            return upgradeData.DiscountLevelDefinitions[GetCurrentDiscountLevel(showcaseID) + 1].DiscountPercent;
        }

        /// <summary>
        /// Returns the threshold of the level already reached, meaning the spending at which the
        /// current level began; with [0, 100, 300] at Level 1 this is 100.
        /// </summary>
        public int GetLastCurrencySoftSpentRequirement(string showcaseID)
        {
            var upgradeData = UpgradeDb.DiscountUpgrades.FirstOrDefault(x => x.ID == showcaseID);
            if (upgradeData == null)
            {
                Debug.LogError("Can't find discount data for showcase with ID=" + showcaseID);
                return 0;
            }

            return upgradeData.DiscountLevelDefinitions[GetCurrentDiscountLevel(showcaseID)].CurrencySpentRequirement;
        }
        
        /// <summary>
        /// Returns the threshold of the following level, which is 300 in the example above at Level
        /// 1, or 0 when the level is maxed or undefined.
        /// </summary>
        public int GetNextCurrencySoftSpentRequirement(string showcaseID)
        {
            if (GetIfIsMaxLevel(showcaseID))
            {
                Debug.LogError("Next level of discount requested while discount level is maxed for ID=" + showcaseID);
                return 0;
            }

            var upgradeData = UpgradeDb.DiscountUpgrades.FirstOrDefault(x => x.ID == showcaseID);
            if (upgradeData == null)
            {
                Debug.LogError("Can't find discount data for showcase with ID=" + showcaseID);
                return 0;
            }

            return upgradeData.DiscountLevelDefinitions[GetCurrentDiscountLevel(showcaseID) + 1].CurrencySpentRequirement;
        }

        /// <summary>
        /// Falls back to 0 when the showcase has no state, so callers index the first definition
        /// instead of failing.
        /// </summary>
        private int GetCurrentDiscountLevel(string showcaseID)
        {
            var discountState = _discountStates.FirstOrDefault(x => x.ID == showcaseID);
            if (discountState == null)
            {
                Debug.LogError("Can't find discount state for showcase with ID=" + showcaseID);
                return 0;
            }

            return discountState.Level;
        }

        // -- INTERNAL LOGIC --

        private void UpdateDiscountStates()
        {
            // Appends a new DiscountState carrying only its ID for every DiscountUpgrades entry
            // that has no state yet. Showcases added to the database get tracked, and existing
            // saved progress is kept.
            foreach (var discountData in UpgradeDb.DiscountUpgrades.Where(
                      discountData => _discountStates.All(x => x.ID != discountData.ID)))
            {
                _discountStates.Add(new DiscountState{ ID = discountData.ID });
            }
        }
    }
}

/*
 * Works like a capacity-limited stack collection, but two fixed charge ids are kept as plain
 * counters outside the inner ItemCollection and never take a stack. Every public method first
 * sends charge ids to the counters and other ids to _itemCollection. Events here are this class's
 * own, raised after each change. The inner collection still raises its own events, which are
 * reachable through InternalItemCollection.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Collections
{
	public sealed class LimitedItemWithChargesCollection : ILimitedItemCollection
	{
		/// <summary>
		/// Charge ids are matched by exact string equality in IsIdCharge, Contains, GetQuantity and
		/// HasRequirements.
		/// </summary>
		private const string SickleChargeId = "SickleCharge";
		private const string CameraChargeId = "CameraCharge";
		
		public int CameraChargeCount { get; private set; }
		public int SickleChargesCount { get; private set; }

		private readonly ItemCollection _itemCollection;
		private int _capacity;
		
		public event Action<string, int> OnAddElement = (x, x2) => { };
		public event Action OnCapacityChanged = () => { };
		public event Action OnCollectionChanged = () => { };
		public event Action<string, int> OnRemoveElement = (x, x2) => { };

		public ItemCollection InternalItemCollection { get { return _itemCollection; } }
		public int Capacity { get { return _capacity; } set
		{
			// Negative values are ignored; any other value raises OnCapacityChanged.
			if (value < 0)
				return;
			_capacity = value;
			OnCapacityChanged();
		} }
		public int StacksCount { get { return _itemCollection.ItemCount; } }

		public LimitedItemWithChargesCollection(
				int currentCapacity, [NotNull] string[] keys, [NotNull] int[] values, int cameraCharges,
				int sickleCharges)
		{
			// The charge counters and capacity are taken as given, with no event and no check
			// against the starting stacks.
			CameraChargeCount = cameraCharges;
			SickleChargesCount = sickleCharges;
			_capacity = currentCapacity;
			_itemCollection = new ItemCollection(keys, values);
		}
		
		/// <summary>
		/// Skips both the capacity check and charge routing, so a charge id passed here becomes an
		/// ordinary stack. Both events fire even when the inner Add dropped a non-positive
		/// quantity.
		/// </summary>
		public void SpecialAdd(string id, int quantity)
		{
			_itemCollection.Add(id, quantity);
			OnCollectionChanged();
			OnAddElement(id, quantity);
		}

		public void Add([NotNull] string id, int quantity)
		{
			if (IsIdCharge(id))
			{
				// Charges bypass CanAdd. Negative amounts return without events, zero still raises
				// both events, and a positive amount grows the counter.
				if (quantity < 0)
					return;
					
				if (id == CameraChargeId)
					CameraChargeCount += quantity;
				else if (id == SickleChargeId)
					SickleChargesCount += quantity;
			}
			else
			{
				// A full collection rejects a new id here and raises no events.
				if (!CanAdd(id))
				{
					Debug.LogWarning("trying to add item in full collection");
					return;
				}
				_itemCollection.Add(id, quantity);
			}
			
			// OnCollectionChanged fires before OnAddElement, the reverse of ItemCollection's
			// order. Both also fire when the inner Add ignored a non-positive quantity.
			OnCollectionChanged();
			OnAddElement(id, quantity);
		}

		public bool CanAdd(string id)
		{
			if (IsIdCharge(id))
				return true;
				
			var contains = _itemCollection.Contains(id);
			if (contains)
				return true;
			if (_itemCollection.ItemCount < _capacity)
				return true;
			return false;
		}

		public bool CanRemove(string id, int quantity)
		{
			// A charge request passes when its counter covers it; for example, 2 charges allow 2
			// but not 3.
			if (IsIdCharge(id))
			{
				if (id == CameraChargeId)
					return CameraChargeCount >= quantity;
				
				if (id == SickleChargeId)
					return !(SickleChargesCount < quantity);

				return false;
			}
			
			return _itemCollection.CanRemove(id, quantity);
		}

		public bool Contains(string id)
		{
			// A charge counts as present only while its counter is above 0.
			if (id == CameraChargeId)
				return CameraChargeCount > 0;
			if (id == SickleChargeId)
				return SickleChargesCount > 0;
			
			return _itemCollection.Contains(id);
		}

		public IEnumerable<string> GetInventoryIdsExist()
		{
			// Both charge ids are always listed first, even at count 0, followed by the stack ids.
			var result = new List<string>
			{
				CameraChargeId,
				SickleChargeId
			};
			result.AddRange(_itemCollection.GetInventoryIdsExist());

			return result;
		}

		public int GetQuantity(string id)
		{
			if (id == CameraChargeId)
				return CameraChargeCount;
			
			if (id == SickleChargeId)
				return SickleChargesCount;
			
			return _itemCollection.GetQuantity(id);
		}

		public bool HasRequirements([NotNull] string[] names, [NotNull] int[] quantities)
		{
			// Null or mismatched arrays fail with an error log, and empty ones count as met.
			if (names == null || quantities == null)
			{
				Debug.LogError("HasRequirements() error, arg is null");
				return false;
			}

			if (names.Length != quantities.Length)
			{
				Debug.LogError("HasRequirements() error, array args unsync");
				return false;
			}

			if (names.Length == 0 || quantities.Length == 0)
			{
				Debug.LogWarning("HasRequirements() warning, arg lenght is 0");
				return true;
			}

			for (var i = 0; i < names.Length; i++)
			{
				var name = names[i];
				// Charges are checked against their counters first.
				if (name == CameraChargeId && quantities[i] > CameraChargeCount)
					return false;
				if (name == SickleChargeId && quantities[i] > SickleChargesCount)
					return false;
			}

			for (var i = 0; i < names.Length; i++)
			{
				var name = names[i];
				var quantity = quantities[i];
				// Charge ids read their counters here, other ids read the stacks.
				var existCount = GetQuantity(name);
				// Passes when the count reaches the quantity: 3 camera charges meet a need of 3,
				// but not a need of 4.
				if (existCount < quantity)
					return false;
			}

			return true;
		}

		public void Remove(string id, int quantity)
		{
			// Charge removal does not go through CanRemove. The counter is clamped at 0, so
			// removing 5 from 3 leaves 0, while OnRemoveElement still reports 5.
			if (IsIdCharge(id))
			{
				if (quantity < 0)
					return;
				if (id == CameraChargeId)
				{
					CameraChargeCount -= quantity;
					if (CameraChargeCount < 0)
						CameraChargeCount = 0;
				}
					
				if (id == SickleChargeId)
				{
					SickleChargesCount -= quantity;
					if (SickleChargesCount < 0)
						SickleChargesCount = 0;
				}
				
				OnRemoveElement(id, quantity);
			}
			else
			{
				// Stack removal raises both the inner collection's OnRemoveElement and this
				// class's.
				_itemCollection.Remove(id, quantity);
				// These events are raised even when the inner Remove rejected the request and only
				// logged an error.
				OnRemoveElement(id, quantity);
			}

			// Reached by both branches except a negative charge quantity, which returned earlier.
			OnCollectionChanged();
		}
		
		private bool IsIdCharge(string idName)
		{
			return idName == CameraChargeId || idName == SickleChargeId;
		}
	}
}

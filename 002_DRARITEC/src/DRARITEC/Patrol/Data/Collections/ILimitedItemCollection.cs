/*
 * Capacity-limited inventory of quantities keyed by string id. CanAdd and CanRemove pair with Add
 * and Remove, and quantities can be queried per id. HasRequirements takes parallel arrays of names
 * and quantities. Events report added and removed elements, capacity changes and collection
 * changes.
 */
using System;
using System.Collections.Generic;

namespace DRARITEC.Patrol.Data.Collections
{
	public interface ILimitedItemCollection
	{
	    int Capacity { get; set; }
		int StacksCount { get; }

		event Action<string, int> OnAddElement;
		event Action OnCapacityChanged;
		event Action OnCollectionChanged;
		event Action<string, int> OnRemoveElement;

		bool CanAdd(string id);
		void SpecialAdd(string id, int quantity);
		void Add(string id, int quantity);
		bool CanRemove(string id, int quantity);
		void Remove(string id, int quantity);
		bool Contains(string id);
		IEnumerable<string> GetInventoryIdsExist();
		int GetQuantity(string id);
		bool HasRequirements(string[] names, int[] quantities);
	}
}

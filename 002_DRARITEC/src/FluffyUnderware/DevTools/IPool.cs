using UnityEngine;

namespace FluffyUnderware.DevTools
{
	/// <summary>
	/// Interface for accessing pooled DataObjects 
	/// </summary>
	public interface IPool
	{
		/// <summary>
		/// A user-defined ID
		/// </summary>
		string Identifier { get; set; }
		/// <summary>
		/// Settings is read-only through this interface, while Identifier is free-form and
		/// settable.
		/// </summary>
		PoolSettings Settings { get; }
		/// <summary>
		/// Clear the pool
		/// </summary>
		void Clear();
		/// <summary>
		/// Clear the pool (alias Clear)
		/// </summary>
		void Reset();
		/// <summary>
		/// Used to detect object lifetime. Has to be called in Update().
		/// </summary>
		void Update();
		/// <summary>
		/// Returns the number of elements in the pool
		/// </summary>
		int Count { get; }
	}
}

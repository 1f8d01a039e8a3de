namespace FluffyUnderware.DevTools
{
	/// <summary>
	/// Interface for collectable datatypes
	/// </summary>
	public interface IPoolable
	{
		/// <summary>
		/// Called when the item that implements this interface is queued for removing 
		/// </summary>
		void OnBeforePush();
		/// <summary>
		/// Called when the item that implements this interface is recalled from the pool
		/// </summary>
		void OnAfterPop();
	}
}

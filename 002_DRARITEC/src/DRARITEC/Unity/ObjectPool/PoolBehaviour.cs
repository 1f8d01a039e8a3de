using UnityEngine;

namespace DRARITEC.Unity.ObjectPool
{
	/// <summary>
	/// Base class for poolable objects.
	/// </summary>
	public abstract class PoolBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Timing: Called when the component is added to the pool.
		/// </summary>
		protected abstract void OnInitialize();

		/// <summary>
		/// Timing: Called when the component is activated and popped out of the pool.
		/// </summary>
		protected abstract void OnActivate();

		/// <summary>
		/// Timing: Called when the component reparented to the pool.
		/// </summary>
		protected abstract void OnDeactivate();

        /// <summary>
        /// The pool object that hosts this script.
        /// </summary>
        public PoolObject PoolObject
		{
			get;
			private set;
		}

		/// <summary>
		/// Leaves the component disabled after initialization, so Update-style callbacks run only
		/// between Activate and Deactivate.
		/// </summary>
		internal void Initialize (PoolObject poolObject)
		{
			PoolObject = poolObject;
			enabled = false;
			OnInitialize ();
		}

		internal void Activate ()
		{
			// Enabled before OnActivate so the override already sees the component as enabled.
			enabled = true;
			OnActivate ();
		}

		internal void Deactivate ()
		{
			// OnDeactivate runs while still enabled; the component is disabled only afterwards.
			OnDeactivate ();
			enabled = false;
		}
	}
}

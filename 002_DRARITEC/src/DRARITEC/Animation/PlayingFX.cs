/*
 * Tracks one pooled FX instance for FXContainer: Play starts its PrefabFX, and Stop halts it,
 * deactivates the instance and pushes it back to the pool.
 */
using DRARITEC.Unity;
using DRARITEC.Unity.ObjectPool;

namespace DRARITEC.Animation
{
	internal class PlayingFX
	{
		private readonly PoolObject _poolObject;
		private PrefabFX _prefabFx;

		public PlayingFX( PoolObject poolObject)
		{
			this._poolObject = poolObject;
		}
		
		public PlayingFX Play()
		{
			if (this._poolObject.Instance != null)
			{
				this._prefabFx = this._poolObject.Instance.GetComponent<PrefabFX>();
				if (this._prefabFx != null)
					this._prefabFx.Play(null);
			}
			// Returns itself so the container can build, play and store it in one expression.
			return this;
		}

		public void Stop()
		{
			if (this._prefabFx != null)
				this._prefabFx.Stop(true);
			if( this._poolObject != null && this._poolObject.Instance != null )
				this._poolObject.Instance.SetActive( false );
			PoolManagerSingleton.Push( this._poolObject, true );
		}
	}
}

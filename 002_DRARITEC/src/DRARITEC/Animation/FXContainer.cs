using System.Collections.Generic;
using System.Linq;
using DRARITEC.Unity.Extensions;
using DRARITEC.Unity.ObjectPool;
using UnityEngine;

namespace DRARITEC.Animation
{
	/// <summary>
	/// Holds named FX prefabs and at most one live pooled instance per entry name.
	/// </summary>
	public class FXContainer : MonoBehaviour
	{
		[SerializeField]
		private List<FXContainerEntry> _containerEntries = new List<FXContainerEntry>{ new FXContainerEntry{ EntryName = "New Entry" } };
		private IDictionary<string, PlayingFX> _playingFxs = new Dictionary<string, PlayingFX>();

		public IEnumerable<FXContainerEntry> ContainerEntries
		{
			get { return this._containerEntries; }
		}
		
		/// <summary>
		/// Running instances are stopped and returned to the pool so none outlive the container.
		/// </summary>
		public void OnDestroy()
		{
			foreach (var playingFx in this._playingFxs)
				playingFx.Value.Stop();
			this._playingFxs.Clear();
		}
		
		public void AddAttachment(string attachmentName, string mountName)
		{
			var entry = this._containerEntries.FirstOrDefault(ci => ci.EntryName == attachmentName);
			if (entry == null)
			{
				Debug.LogError("Can't find attachment with name = " + attachmentName);
				return;
			}

			// The mount is searched under the parent, not under this object.
			var mount = this.transform.parent.FindChildByName(mountName);
			if (mount == null)
			{
				Debug.LogError("Can't find mount with name = " + mountName);
				return;
			}
			
			var fx = new PlayingFX( PoolManagerSingleton.Pop( entry.PrefabFX.gameObject, Vector3.zero, mount, true ) );
			// Dictionary.Add throws if the same attachment name is already playing.
			this._playingFxs.Add( attachmentName, fx.Play() );
		}

		public void AddNewEntry()
		{
			this._containerEntries.Add(new FXContainerEntry());
		}
		
		public void RemoveEntry(FXContainerEntry entry)
		{
			if (this._containerEntries.Contains(entry))
				this._containerEntries.Remove(entry);
		}
		
		/// <summary>
		/// Plays an entry's prefab at the given mount points; mount points are handed to the
		/// pooled instance's IMountableFX component in order, and the instance is parented to the
		/// first one.
		/// </summary>
		public void Play(string entryName, IEnumerable<GameObject> mountPoints)
		{
			var entry = this._containerEntries.FirstOrDefault(ci => ci.EntryName == entryName);
			if (entry == null)
			{
				Debug.LogError(string.Format("Either couldn't find FXEntry for \"{0}\" or something is missing inside it.", entryName));
				return;
			}
			
			if (entry.PrefabFX == null)
			{
				Debug.LogError("Missing prefab on " + entry.EntryName);
				return;
			}

			// An empty sequence is rejected here because First() below would throw on it.
			if (mountPoints.Count() == 0)
			{
				Debug.LogError("Missing mount point on " + entry.EntryName);
				return;
			}
			
			// Replaying an entry stops and pools its previous instance first, which keeps the
			// dictionary key unique.
			PlayingFX playingFx;
			if (this._playingFxs.TryGetValue(entryName, out playingFx))
			{
				playingFx.Stop();
				this._playingFxs.Remove(entryName);
			}
			
			var poolObject = PoolManagerSingleton.Pop( entry.PrefabFX.gameObject, Vector3.zero, mountPoints.First().transform, true );
			// Mount points go to the popped instance, so a reused one does not keep an earlier call's.
			var mfx = GetMountableFX(poolObject.Instance);
			if (mfx != null)
			{
				var i = 0;
				foreach (var mp in mountPoints)
				{
					// Null mount points are skipped without taking an index, so later ones shift
					// down by one.
					if (mp != null)
						mfx.SetMountPoint( i++, mp.transform );
					else
						Debug.LogError("Null mount point for '" + entry.EntryName + "'");
				}

				if (i < mfx.MountPointsCount)
					Debug.LogError("Not enougth mount points for '" + entry.EntryName + "'");
			}
			
			playingFx = new PlayingFX( poolObject );
			this._playingFxs.Add(entryName, playingFx.Play());
		}
		
		public void Stop(string entryName)
		{
			PlayingFX playingFx;
			if (this._playingFxs.TryGetValue(entryName, out playingFx))
			{
				playingFx.Stop();
				this._playingFxs.Remove(entryName);
			}
		}

		public int GetMountPointsCount( string entryName )
		{
			var entry = this._containerEntries.FirstOrDefault(ci => ci.EntryName == entryName);
			if (entry != null && entry.PrefabFX != null)
			{
				var mfx = GetMountableFX(entry.PrefabFX.gameObject);
				if (mfx != null)
					return mfx.MountPointsCount;
			}
			// Entries not found, without a prefab, or without a mountable component, count as one mount point.
			return 1;
		}
		
		/// <summary>
		/// Only the first IMountableFX component on the object is used.
		/// </summary>
		private static IMountableFX GetMountableFX( GameObject fx )
		{
			var mfxs = fx.GetComponents(typeof(IMountableFX));
			return mfxs != null && mfxs.Length > 0 ? mfxs[0] as IMountableFX : null;
		}
	}
}

/*
 * Asset that resolves item ids to prefabs through cache links, with a default prefab as the
 * fallback. It can also list every link it holds, the default first.
 */
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Data.RuntimeCache;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition
{
	[CreateAssetMenu(menuName = "DB/ItemPrefabs")]
	public class ItemPrefabsDB : ScriptableObject
	{
		[SerializeField] private GameObjectCacheLink _defaultPrefab;
		[SerializeField] private ItemPrefabDefinition[] _prefabs;

		public GameObject GetPrefab(string itemID)
		{
			// The first entry with a matching id wins. An unknown id logs an error and returns the
			// default prefab.
			var itemPrefab = _prefabs.FirstOrDefault(x => x.ItemID == itemID);
			if (itemPrefab != null)
				return itemPrefab.Prefab.Value;

			Debug.LogError("Can't find prefab for item with ID=" + itemID);
			return _defaultPrefab.Value;
		}

		public List<GameObjectCacheLink> GetAllCaches()
		{
			var result = new List<GameObjectCacheLink> {_defaultPrefab};
			result.AddRange(_prefabs.Select(x =>x.Prefab));
			return result;
		}
	}
}

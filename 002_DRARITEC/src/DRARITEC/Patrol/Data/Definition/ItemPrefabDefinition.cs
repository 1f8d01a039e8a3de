/*
 * Maps one item id to the cache link that supplies its prefab.
 */
using System;
using DRARITEC.Patrol.Data.RuntimeCache;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition
{
	[Serializable]
	public class ItemPrefabDefinition
	{
		public string ItemID;
		public GameObjectCacheLink Prefab;
	}
}

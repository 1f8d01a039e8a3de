/*
 * Asset listing default items, each with its decor type, item id, a slot-insertion flag and a slot
 * index.
 */
using System;
using DRARITEC.Patrol.Trade;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Definition.Upgrade
{
	[CreateAssetMenu(menuName = "DB/AtticDefaultStorageItemsDb")]
	public class AtticDefaultStorageItemsDb : ScriptableObject
	{
		public DefaultItemToGive[] DefaultItemsToGive;
	}
	
	[Serializable]
	public class DefaultItemToGive
	{
		public DecorType Type;
		public string ItemId;
		public bool ShouldBeInsertedInSlot;
		public int SlotToInsert;
	}
}

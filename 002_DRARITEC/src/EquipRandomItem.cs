/*
 * On click, equips one random item from the first database's list with random quality and level.
 * It does nothing when no equipment is set or that list is empty.
 */
using UnityEngine;

/// <summary>
/// Use this script to randomly generate new items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;
		int qualityNumber = 12;

		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];
		// The list index is passed in as the item's ID.
		InvGameItem item = new InvGameItem(index, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, qualityNumber);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}

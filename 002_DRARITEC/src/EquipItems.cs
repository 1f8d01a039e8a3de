/*
 * On start, equips every listed item ID on this object's InvEquipment, adding that component if it
 * is missing, with random quality and level. Afterwards it removes only this script component.
 */
using UnityEngine;

/// <summary>
/// Use this script to randomly equip certain items to some specific character.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment ie = GetComponent<InvEquipment>();
			if (ie == null) ie = gameObject.AddComponent<InvEquipment>();

			int qualityNumber = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(id, baseItem);
					// Random.Range with int arguments excludes the max, so quality falls between 0
					// and 11.
					item.quality	 = (InvGameItem.Quality)Random.Range(0, qualityNumber);
					item.itemLevel	 = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					ie.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		Destroy(this);
	}
}

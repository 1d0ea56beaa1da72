/*
 * On click, picks a random entry from the first item database and equips it onto the assigned
 * equipment with a random quality and level; nothing happens without equipment or when that list
 * is empty.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Equips a random item.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		// Grab the list of items
		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int maxQuality = 12;
		int rndIndex = Random.Range(0, items.Count);
		InvBaseItem iBase = items[rndIndex];

		InvGameItem item = new InvGameItem(rndIndex, iBase);
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(iBase.minItemLevel, iBase.maxItemLevel);
		equipment.Equip(item);
	}
}

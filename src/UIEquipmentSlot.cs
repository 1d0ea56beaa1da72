/*
 * Binds a UI item slot to one slot of an InvEquipment, reading and swapping the item there;
 * without equipment it shows nothing and hands back any item offered.
 */
using UnityEngine;

/// <summary>
/// Simple inventory slot class provides drop support and broadcasts item updates.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	// Equipment on this slot
	protected override InvGameItem observedItem
	{
		get { return (equipment != null) ? equipment.GetItem(slot) : null; }
	}

	// Try to replace the item
	protected override InvGameItem Replace (InvGameItem item)
	{
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}

// The "Inventory" level: NGUI's inventory example. An item database; a character whose items are equipped by
// id at start, with an attachment point for each slot whose items have prefabs; a button that equips a random
// item; equipment slots and a storage with its slots. A slot's label names its item; a tap on a slot swaps
// its item with the held one.
using UnityEngine;

public static partial class Scenes
{
    private static void Inventory()
    {
        // Prefabs are kept under an inactive root, as assets outside the scene; a label stands in for the art.
        Transform prefabs = Obj("Prefabs", null, false).transform;
        InvDatabase db = Script<InvDatabase>();
        db.items.Add(Item(1, "Sword", InvBaseItem.Slot.Weapon, 1, 10, prefabs));
        db.items.Add(Item(2, "Axe", InvBaseItem.Slot.Weapon, 10, 20, prefabs));
        db.items.Add(Item(3, "Shield", InvBaseItem.Slot.Shield, 1, 15, prefabs));
        db.items.Add(Item(4, "Helmet", InvBaseItem.Slot.Head, 5, 30));
        db.items.Add(Item(5, "Boots", InvBaseItem.Slot.Boots, 1, 50));

        InvEquipment equipment = Obj("InvEquipment").With<InvEquipment>();
        equipment.gameObject.With<EquipItems>().itemIDs = new[] { 1, 3, 4 };
        Obj("Weapon", equipment.transform).With<InvAttachmentPoint>().slot = InvBaseItem.Slot.Weapon;
        Obj("Shield", equipment.transform).With<InvAttachmentPoint>().slot = InvBaseItem.Slot.Shield;

        EquipRandomItem random = Script<EquipRandomItem>();
        random.gameObject.With<UIButton>();
        random.equipment = equipment;

        foreach (InvBaseItem.Slot slot in new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Head, InvBaseItem.Slot.Boots })
        {
            UIEquipmentSlot s = Obj(slot + "Slot").With<UIEquipmentSlot>();
            s.equipment = equipment;
            s.slot = slot;
            Fill(s);
        }
        UIItemStorage storage = Script<UIItemStorage>();
        storage.maxItemCount = 4;
        UIStorageSlot[] slots = Many<UIStorageSlot>(storage.maxItemCount, storage.transform, "UIStorageSlot");
        for (int i = 0; i < slots.Length; i++)
        {
            slots[i].storage = storage;
            slots[i].slot = i;
            Fill(slots[i]);
        }
    }

    private static InvBaseItem Item(int id, string name, InvBaseItem.Slot slot, int min, int max, Transform prefabs = null)
    {
        var item = new InvBaseItem { id = id, name = name, slot = slot, minItemLevel = min, maxItemLevel = max };
        if (prefabs != null)
        {
            item.attachment = Obj(name, prefabs);
            item.attachment.With<UILabel>().text = name;
        }
        return item;
    }
}

// Stand-in for NGUI's inventory example classes: items, item databases, equipment, storage and clickable slots.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket, Head }

    public int id;
    public string name;
    public Slot slot;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
    public GameObject attachment;
}

public class InvGameItem
{
    public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

    public int baseItemID;
    public InvBaseItem baseItem;
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;

    public InvGameItem(int id, InvBaseItem baseItem)
    {
        baseItemID = id;
        this.baseItem = baseItem;
    }

    public string name
    {
        get { return baseItem == null ? null : quality + " " + baseItem.name; }
    }
}

public class InvDatabase : MonoBehaviour
{
    private static readonly List<InvDatabase> enabledDatabases = new List<InvDatabase>();

    public List<InvBaseItem> items = new List<InvBaseItem>();

    public static InvDatabase[] list
    {
        get { return enabledDatabases.FindAll(d => d && d.gameObject).ToArray(); }
    }

    void OnEnable() { enabledDatabases.Add(this); }
    void OnDisable() { enabledDatabases.Remove(this); }

    /// <summary>
    /// NGUI reads a database id from the upper 16 bits of the id and an item id from the lower 16;
    /// this stub instead searches every enabled database for an item with the whole id.
    /// </summary>
    public static InvBaseItem FindByID(int id)
    {
        foreach (InvDatabase db in list)
        {
            InvBaseItem item = db.items.Find(i => i != null && i.id == id);
            if (item != null) return item;
        }
        return null;
    }
}

public static class NGUITools
{
    // Both ends included.
    public static int RandomRange(int min, int max)
    {
        return Random.Range(min, max + 1);
    }
}

public class InvEquipment : MonoBehaviour
{
    private readonly Dictionary<InvBaseItem.Slot, InvGameItem> equipped = new Dictionary<InvBaseItem.Slot, InvGameItem>();

    // Returns the item it took off, or the item itself when it has no slot.
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null) return item;
        return Replace(item.baseItem.slot, item);
    }

    // An item made for another slot is refused and handed back.
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        // NGUI logs a warning for an item with no slot and equips an item whose base item is
        // missing; this stub hands both back silently.
        if (slot == InvBaseItem.Slot.None || (item != null && (item.baseItem == null || item.baseItem.slot != slot))) return item;
        InvGameItem old = GetItem(slot);
        equipped[slot] = item;
        GameObject prefab = item != null ? item.baseItem.attachment : null;
        foreach (InvAttachmentPoint point in GetComponentsInChildren<InvAttachmentPoint>())
        {
            if (point.slot == slot) point.Attach(prefab);
        }
        return old;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        InvGameItem item;
        return equipped.TryGetValue(slot, out item) ? item : null;
    }
}

public class UIItemStorage : MonoBehaviour
{
    public int maxItemCount = 8;
    private readonly Dictionary<int, InvGameItem> items = new Dictionary<int, InvGameItem>();

    public InvGameItem GetItem(int slot)
    {
        InvGameItem item;
        return items.TryGetValue(slot, out item) ? item : null;
    }

    // A slot outside the storage refuses the item and hands it back.
    public InvGameItem Replace(int slot, InvGameItem item)
    {
        if (slot < 0 || slot >= maxItemCount) return item;
        InvGameItem old = GetItem(slot);
        items[slot] = item;
        return old;
    }
}

public abstract class UIItemSlot : MonoBehaviour
{
    // The item picked up by the pointer, if any.
    public static InvGameItem heldItem;

    public UILabel label;

    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    void Update()
    {
        InvGameItem item = observedItem;
        if (label != null) label.text = item != null ? item.name : "";
    }

    void OnClick()
    {
        heldItem = Replace(heldItem);
    }
}

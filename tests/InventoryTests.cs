using UnityEngine;
using Xunit;

// NGUI's inventory example in the "Inventory" level (job 20).
public class InventoryTests : HostTest
{
    [Fact]
    public void ItemsAreEquippedByIdAndAtRandomAndSwappedThroughSlots()
    {
        UIItemSlot.heldItem = null;
        Random.seed = 1;
        Run("load Inventory", "frames 1");
        InvEquipment equipment = Get<InvEquipment>("InvEquipment");
        Assert.Equal(new[] { "Damaged Sword", "Polished Shield", "Crafted Helmet", "" },
            new[] { Text("WeaponSlot/label"), Text("ShieldSlot/label"), Text("HeadSlot/label"), Text("BootsSlot/label") });
        Assert.InRange(equipment.GetItem(InvBaseItem.Slot.Head).itemLevel, 5, 30);
        Assert.True(Shown("InvEquipment/Weapon/Sword(Clone)") && Shown("InvEquipment/Shield/Shield(Clone)"));
        Assert.Null(Get<EquipItems>("InvEquipment"));

        // A random item takes its slot: the axe replaces the sword and its attached object.
        Run("click EquipRandomItem");
        Assert.Equal("Legendary Axe", Text("WeaponSlot/label"));
        Assert.InRange(equipment.GetItem(InvBaseItem.Slot.Weapon).itemLevel, 10, 20);
        Assert.True(Shown("InvEquipment/Weapon/Axe(Clone)"));
        Assert.False(Shown("InvEquipment/Weapon/Sword(Clone)"));

        // Taken from its slot and put in the storage: nothing left attached, nothing held.
        Run("click WeaponSlot", "click UIStorageSlot0");
        Assert.Equal(("", "Legendary Axe"), (Text("WeaponSlot/label"), Text("UIItemStorage/UIStorageSlot0/label")));
        Assert.Null(equipment.GetItem(InvBaseItem.Slot.Weapon));
        Assert.Equal(0, Find("InvEquipment/Weapon").transform.childCount);
        Assert.Null(UIItemSlot.heldItem);
    }
}

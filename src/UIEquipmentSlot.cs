using UnityEngine;

/// <summary>
/// Sample script showing how easy it is to implement a standard RPG-style item slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
    public InvEquipment equipment;
    public InvBaseItem.Slot slot;

    protected override InvGameItem observedItem
    {
        // With no equipment bound, the slot shows as empty.
        get { return (equipment != null) ? equipment.GetItem(slot) : null; }
    }

    protected override InvGameItem Replace(InvGameItem item)
    {
        // With no equipment bound, the item is handed back unchanged and nothing is stored.
        return (equipment != null) ? equipment.Replace(slot, item) : item;
    }
}

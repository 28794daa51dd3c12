// Stand-in for the NGUI toolkit's inventory example: item templates in databases, game items made
// from them, equipment with one item per slot, and an item slot widget that shows its item and swaps
// it with the one the pointer holds.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body }

	public string name;
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 1;
}

public class InvGameItem
{
	public enum Quality { Q0, Q1, Q2, Q3, Q4, Q5, Q6, Q7, Q8, Q9, Q10, Q11 }

	public Quality quality;
	public int itemLevel = 1;
	public readonly int id;
	public readonly InvBaseItem baseItem;

	public InvGameItem(int id, InvBaseItem baseItem)
	{
		this.id = id;
		this.baseItem = baseItem;
	}
}

public class InvDatabase : MonoBehaviour
{
	public static readonly List<InvDatabase> list = new List<InvDatabase>();
	public List<InvBaseItem> items = new List<InvBaseItem>();

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	/// <summary>The upper 16 bits pick the database, the lower 16 the item in it.</summary>
	public static InvBaseItem FindByID(int id)
	{
		int db = id >> 16, index = id & 0xFFFF;
		return db < list.Count && index < list[db].items.Count ? list[db].items[index] : null;
	}
}

public class InvEquipment : MonoBehaviour
{
	readonly Dictionary<InvBaseItem.Slot, InvGameItem> equipped = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	public InvGameItem Equip(InvGameItem item) { return Replace(item.baseItem.slot, item); }

	public InvGameItem GetItem(InvBaseItem.Slot slot) { return equipped.TryGetValue(slot, out InvGameItem item) ? item : null; }

	/// <summary>Puts the item in the slot and returns what was there; an item of another slot is handed back.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		if (item != null && item.baseItem.slot != slot) return item;
		InvGameItem previous = GetItem(slot);
		equipped[slot] = item;
		return previous;
	}
}

public abstract class UIItemSlot : MonoBehaviour
{
	/// <summary>The item the pointer carries between slots.</summary>
	public static InvGameItem heldItem;
	public UILabel label;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	void Update()
	{
		InvGameItem item = observedItem;
		label.text = item == null ? string.Empty : item.baseItem.name;
	}

	void OnClick() { heldItem = Replace(heldItem); }
}

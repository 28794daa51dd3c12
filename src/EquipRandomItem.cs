using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This is a bit more complicated example that shows how to equip a random item from the database.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
    public InvEquipment equipment;

    void OnClick()
    {
        if (equipment == null) return;

        // Draws only from the first database. An empty item list does nothing.
        List<InvBaseItem> items = InvDatabase.list[0].items;
        if (items.Count == 0) return;

        int total = 12;
        int index = Random.Range(0, items.Count);
        InvBaseItem bi = items[index];

        // The list index is passed as the item id.
        InvGameItem item = new InvGameItem(index, bi);
        item.quality = (InvGameItem.Quality)Random.Range(0, total);
        item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
        equipment.Equip(item);
    }
}

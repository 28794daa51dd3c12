/*
 * On start, builds one randomly rolled game item for each configured ID and equips it on the
 * InvEquipment of the same object, adding that component when it is absent, and then removes
 * itself.
 */
using UnityEngine;

/// <summary>
/// This script is useful for testing -- it equips one of each item by default.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
    public int[] itemIDs;

    void Start()
    {
        if (itemIDs != null && itemIDs.Length > 0)
        {
            InvEquipment inv = GetComponent<InvEquipment>();

            if (inv == null)
                inv = gameObject.AddComponent<InvEquipment>();

            int total = 12;

            for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
            {
                int itemID = itemIDs[i];
                InvBaseItem bi = InvDatabase.FindByID(itemID);

                if (bi != null)
                {
                    InvGameItem item = new InvGameItem(itemID, bi);
                    // The integer overload of Random.Range excludes its upper bound, so with total
                    // 12 the cast receives a value from 0 to 11.
                    item.quality = (InvGameItem.Quality)Random.Range(0, total);
                    item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
                    inv.Equip(item);
                }
                else
                {
                    Debug.LogWarning("Can't resolve the item ID of " + itemID);
                }
            }
        }
        // Runs even when itemIDs is null or empty, so the script acts only once.
        Destroy(this);
    }
}

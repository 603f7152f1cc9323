/*
 * Tracks the player's possessed items and the four equipped slots. StoreItem merges entries that
 * share an Id, Install puts a possessed item into a slot, and the isInstalled and Count methods
 * query that state. SetInitItem stores four starting items and then installs possession indices 0
 * to 3 into slots 0 to 3. If items were already stored, merging can shift which entry sits at each
 * index.
 */
using System.Collections.Generic;
using System.Linq;

public class ItemContainer
{
    public void SetInitItem()
    {
        StoreItem(new ItemInfo(1, 3));
        StoreItem(new ItemInfo(2, 2));
        StoreItem(new ItemInfo(3, 2));
        StoreItem(new ItemInfo(4, 2));

        for (var i = 0; i < 4; i++)
        {
            Install(i, i);
        }
    }

    public void Install(int possessionIndex, int installIndex)
    {
        // An out-of-range possession index is ignored silently and changes no slot.
        if (possessionIndex >= PossessionItems.Count) return;
        if (possessionIndex < 0) return;

        var possessionItem = PossessionItems[possessionIndex];

        // An item that is already equipped is swapped rather than duplicated. With slots
        // [A,B,C,D], installing C into slot 0 gives [C,B,A,D].
        if (InstalledItems.Contains(possessionItem))
        {
            var installedIndex = System.Array.IndexOf(InstalledItems, possessionItem);
            var installedItem = InstalledItems[installIndex];
            InstalledItems[installedIndex] = installedItem;
            InstalledItems[installIndex] = possessionItem;
        }
        else
        {
            // Any item already in that slot is overwritten. It stays in PossessionItems.
            InstalledItems[installIndex] = possessionItem;
        }
    }

    public void StoreItem(ItemInfo item)
    {
        ItemInfo sameItem = PossessionItems.FirstOrDefault(target => target.Id == item.Id);
        if (sameItem == null)
        {
            PossessionItems.Add(item);
            return;
        }

        // When the Id is already held, the incoming count goes to the existing entry and the new
        // ItemInfo object is discarded.
        sameItem.Add(item.Count);
    }

    public bool isInstalled(int posssessionIndex)
    {
        var target = PossessionItems[posssessionIndex];
        return InstalledItems.Contains(target);
    }

    public bool isInstalled(ItemInfo info)
    {
        // Both checks use List and Array Contains, so the info must match an entry as Equals
        // defines it.
        if (!PossessionItems.Contains(info)) return false;

        return InstalledItems.Contains(info);
    }

    public int Count(int id)
    {
        var target = PossessionItems.FirstOrDefault(target => target.Id == id);
        if (target != null)
        {
            return target.Count;
        }

        // Returns 0 when the Id was never stored.
        return 0;
    }

    /// <summary>
    /// Empty slots hold null until Install fills them.
    /// </summary>
    public ItemInfo[] InstalledItems { get; private set; } = new ItemInfo[4];
    public List<ItemInfo> PossessionItems { get; private set; } = new List<ItemInfo>();
}

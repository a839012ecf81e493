using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The goods the server sells.
/// </summary>
[Serializable]
public class ShopInventory
{
    public List<ShopInventoryItem> items = new List<ShopInventoryItem>();

    public void AddItemToInventory(ShopInventoryItem item)
    {
        items.Add(item);
    }

    /// <summary>
    /// Null when the shop has no good with that short code.
    /// </summary>
    public ShopInventoryItem GetItemDetails(string shortCode)
    {
        return items.FirstOrDefault(o => o.shortCode == shortCode);
    }
}

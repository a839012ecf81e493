/*
 * Keeps a count for each short code, and a code not yet stored reads as 0. Both Add methods add
 * onto the current count and then send an OnPlayerInventoryChanged message. SetItem overwrites the
 * count without sending any message.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// How many of each good the player holds, by short code.
/// </summary>
[Serializable]
public class PlayerInventory
{
    public Dictionary<string, int> items = new Dictionary<string, int>();

    public void SetItem(string shortCode, int amount)
    {
        items[shortCode] = amount;
    }

    public int GetItemAmount(string shortCode)
    {
        return items.ContainsKey(shortCode) ? items[shortCode] : 0;
    }

    public void AddPurchasedItem(PlayerItem item)
    {
        items[item.shortCode] = GetItemAmount(item.shortCode) + item.quantity;
        QuickCall<OnPlayerInventoryChanged>.Invoke(new OnPlayerInventoryChanged());
    }

    /// <summary>
    /// A whole batch sends one change message, even when the list is empty.
    /// </summary>
    public void AddPurchasedItems(List<PlayerItem> purchasedItems)
    {
        foreach (var item in purchasedItems)
        {
            items[item.shortCode] = GetItemAmount(item.shortCode) + item.quantity;
        }
        QuickCall<OnPlayerInventoryChanged>.Invoke(new OnPlayerInventoryChanged());
    }
}

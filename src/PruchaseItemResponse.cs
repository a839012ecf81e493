/*
 * Serializable purchase reply: currency spent and its type, plus items bought as short code and
 * quantity.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[Serializable]
public class PruchaseItemResponse
{
	public int currencyConsumed;
	public string currencyType;
	/// <summary>
	/// Starts empty, so a new instance has a list to add to.
	/// </summary>
	public List<PlayerItem> boughtItems = new List<PlayerItem>();

    public PruchaseItemResponse()
    {
    }
}

[Serializable]
public class PlayerItem {
	public int quantity;
	public string shortCode;

    public PlayerItem(string shortCode, int quantity)
    {
        this.shortCode = shortCode;
        this.quantity = quantity;
    }
}

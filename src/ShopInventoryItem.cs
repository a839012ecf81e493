/*
 * Serializable shop item with a name, short code and tag, priced in coins, tokens and one extra
 * currency named by its short code.
 */
using UnityEngine;

[System.Serializable]
public class ShopInventoryItem
{
    public string name;

    public string shortCode;
    public string tag;
    public int coinsPrice;
    public int tokensPrice;

    public string extraCurrencyShortCode;
    public int extraCurrencyPrice;
}

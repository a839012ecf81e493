/*
 * Tracks coin and token balances in MInt objects, plus a string-keyed table of other currencies.
 * The constructor must create both MInt objects before calling Reset, which zeroes them and
 * replaces the table. Setting or adding base amounts raises
 * GlobalMessenger.OnBaseCurrenciesUpdated after both values change, while changes to other
 * currencies raise no event.
 */
using System.Collections.Generic;
using UnityEngine;

public class CurrencyManager
{
    public int Coins { get { return _coins.Value; } }
    public int Tokens { get { return _tokens.Value; } }

    private MInt _coins;
    private MInt _tokens;
    
    public Dictionary<string, int> additionalCurrencies = new Dictionary<string, int>();

    public CurrencyManager()
    {
        _coins = new MInt();
        _tokens = new MInt();

        Reset();
    }

    public void Reset()
    {
        _coins.Reset(0);
        _tokens.Reset(0);
        // A new dictionary replaces the old one rather than clearing it, so code holding the
        // previous reference keeps its old entries.
        additionalCurrencies = new Dictionary<string, int>();
    }

    public void SetBaseCurrencies(int tokens, int coins)
    {
        _tokens.Value = tokens;
        _coins.Value = coins;
        GlobalMessenger.OnBaseCurrenciesUpdated.Invoke();
    }

    public void AddBaseCurrencies(int tokens, int coins)
    {
        _tokens.Value += tokens;
        _coins.Value += coins;
        GlobalMessenger.OnBaseCurrenciesUpdated.Invoke();
    }
    
    public void SetAdditionalCurrency(string shortCode, int amount)
    {
        Debug.LogError("CURRENCY: " + shortCode + " / " + amount);
        if (additionalCurrencies.ContainsKey(shortCode)) additionalCurrencies[shortCode] = amount;
        else additionalCurrencies.Add(shortCode, amount);
    }

    public int GetAdditionalCurrency(string shortCode)
    {
        // An unknown short code reads as 0 and adds no entry.
        return additionalCurrencies.ContainsKey(shortCode) ? additionalCurrencies[shortCode] : 0;
    }
}

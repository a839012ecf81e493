/*
 * Serializable reward entry: id, price code, amount and group tag.
 */
using System;
using UnityEngine;

[Serializable]
public class MysteryBoxReward
{
    public string gsID;
    public string price_code;
    public int amount;
    public int groupTag;

    public MysteryBoxReward()
    {
    }
}

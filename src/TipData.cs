/*
 * Serializable record that pairs a tip's text with a Sprite image.
 */
using System;
using UnityEngine;

[Serializable]
public class TipData
{
    public string tip;
    public Sprite image;
}

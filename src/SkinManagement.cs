/*
 * Tracks which skins are owned, which can be bought, and which is selected, and applies a skin by
 * setting the textures of two shared zombie materials. RegenerateSkinData rebuilds both lists from
 * the player and shop inventories and reapplies the saved choice. The ownership checks in
 * ApplySkin and GetSkinStatus read those lists, so it must run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class SkinManagement
{
    public List<SkinData> skinData;

    public Material zombieMaterialA;
    public Material zombieMaterialB;

    public List<string> availableForPurchase = new List<string>();
    public List<string> ownedCharacters = new List<string>();

    string _currentCharacterID = "_DEFAULT";

    public void RegenerateSkinData()
    {
        availableForPurchase.Clear();
        ownedCharacters.Clear();

        // "_DEFAULT" is always counted as owned, so saving a skin can always fall back to it.
        ownedCharacters.Add("_DEFAULT");

        foreach (SkinData skin in skinData)
        {
            // A skin goes to the owned list when the player holds at least one of it. Otherwise it
            // goes to the purchase list if the shop lists it. A skin that is in neither inventory
            // ends up in neither list.
            if (MSingleton<GameData>.Instance.playerInventory.GetItemAmount(skin.skinID) > 0)
            {
                ownedCharacters.Add(skin.skinID);
            }
            else if (MSingleton<GameData>.Instance.shopInventoy.GetItemDetails(skin.skinID) != null)
            {
                availableForPurchase.Add(skin.skinID);
            }
        }

        // The saved choice is kept in PlayerPrefs under "skinID" and read back here.
        _currentCharacterID = PlayerPrefs.GetString("skinID", "_DEFAULT");

        ApplySkin(_currentCharacterID, true);
    }

    public void ApplySkin(string skinID, bool save)
    {
        SkinData data = skinData.SingleOrDefault(o => o.skinID == skinID);
        if (data != null)
        {
            // When save is false, the textures are applied without any ownership check, and the
            // saved choice and current ID stay as they are.
            if (save)
            {
                if (ownedCharacters.Contains(skinID))
                {
                    PlayerPrefs.SetString("skinID", skinID);
                    _currentCharacterID = skinID;
                }
                else
                {
                    // An unowned skin passed with save resets the selection to "_DEFAULT" instead
                    // of applying it.
                    ApplySkin("_DEFAULT", true);
                    return;
                }
            }

            zombieMaterialA.mainTexture = data.skinTextureA;
            zombieMaterialB.mainTexture = data.skinTextureB;
        }
        else
        {
            Debug.LogError("SKIN DOESNT EXISTS");
        }
    }

    public void ApplyCurrentSelectedSkin()
    {
        _currentCharacterID = PlayerPrefs.GetString("skinID", "_DEFAULT");
        ApplySkin(_currentCharacterID, true);
    }

    /// <summary>
    /// Returns -1 when the current ID has no matching entry in skinData.
    /// </summary>
    public int GetCurrentSkinIndex()
    {
        SkinData data = skinData.SingleOrDefault(o => o.skinID == _currentCharacterID);
        if (data == null)
        {
            return -1;
        }

        return skinData.IndexOf(data);
    }

    /// <summary>
    /// Example: an owned skin that is also current gives Selected, any other owned skin gives
    /// CanBeSelected, a skin on sale gives CanBePurchased, and anything else gives
    /// NoActionAvailable.
    /// </summary>
    public SkinStatus GetSkinStatus(string skinID)
    {
        if (ownedCharacters.Contains(skinID))
        {
            if (skinID == _currentCharacterID)
            {
                return SkinStatus.Selected;
            }
            else
            {
                return SkinStatus.CanBeSelected;
            }
        }
        else if (availableForPurchase.Contains(skinID))
        {
            return SkinStatus.CanBePurchased;
        }

        return SkinStatus.NoActionAvailable;
    }
}

/*
 * Keeps each slot's chosen skin in PlayerPrefs, checks it against SkinManagement's owned list and
 * builds that skin's prefab under the slot's anchor. InitializeSkinManager refreshes
 * SkinManagement's data before building both slots, so the ownership checks see current lists.
 * Unique skins priced in additional currencies unlock after a one-second coroutine delay, and the
 * server's callback regenerates the skin data.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Two skin slots over SkinManagement, which holds the skin list and the owned / purchasable
/// lists. Slot 0's choice is SkinManagement's own ("skinID"), so its materials follow slot 0.
/// </summary>
public class SkinManager : MSingleton<SkinManager>
{
    const float UNLOCK_DELAY = 1f;
    /// <summary>
    /// Indexed by slot number, so only slots 0 and 1 are valid; any other slot throws.
    /// </summary>
    static readonly string[] SLOT_PREFS = { "skinID", "skinID_1" };

    public SkinManagement skinManagement;
    public SkinContainer[] slots;
    public SkinAnimationController animationController;

    public List<SkinData> implementedSkins {
        get { return skinManagement.skinData; }
    }

    public void InitializeSkinManager()
    {
        RegenerateSkinData();
        GenerateSkinForSlot(0);
        GenerateSkinForSlot(1);
    }

    public void RegenerateSkinData()
    {
        skinManagement.RegenerateSkinData();
    }

    /// <summary>
    /// A stored choice that is not owned reads as _DEFAULT.
    /// </summary>
    public string GetCurrentSkin(int slot)
    {
        string skinID = PlayerPrefs.GetString(SLOT_PREFS[slot], ConstData._DEFAULT_SKIN_ID);
        // A stored ID that is no longer owned falls back to the default without overwriting the
        // stored preference.
        return skinManagement.ownedCharacters.Contains(skinID) ? skinID : ConstData._DEFAULT_SKIN_ID;
    }

    public SkinStatus GetSkinStatus(string skinID, int slot)
    {
        SkinStatus status = skinManagement.GetSkinStatus(skinID);
        // Owned statuses are decided again per slot against that slot's choice; any other status
        // passes through unchanged.
        if (status == SkinStatus.Selected || status == SkinStatus.CanBeSelected)
        {
            return skinID == GetCurrentSkin(slot) ? SkinStatus.Selected : SkinStatus.CanBeSelected;
        }
        return status;
    }

    public bool SelectSkin(string skinID, int slot)
    {
        if (!skinManagement.ownedCharacters.Contains(skinID))
        {
            return false;
        }

        PlayerPrefs.SetString(SLOT_PREFS[slot], skinID);
        // Only slot 0 changes materials; neither slot's instance is rebuilt here, so a caller
        // wanting the new model calls GenerateSkinForSlot.
        if (slot == 0)
        {
            skinManagement.ApplySkin(skinID, true);
        }
        return true;
    }

    public void GenerateSkinForSlot(int slot)
    {
        SkinContainer container = slots[slot];
        // Returns null when no skin data matches, and the slot then keeps its old instance; throws
        // if two entries share a skinID.
        SkinData data = implementedSkins.SingleOrDefault(o => o.skinID == GetCurrentSkin(slot));
        if (data == null)
        {
            return;
        }

        if (container.skinInstance != null)
        {
            Destroy(container.skinInstance);
        }

        container.skinID = data.skinID;
        container.skinInstance = Instantiate(data.prefab, container.skinStot);
        // Zeroing the local pose puts the instance exactly on its anchor, whatever pose the prefab
        // was saved with.
        container.skinInstance.transform.localEulerAngles = Vector3.zero;
        container.skinInstance.transform.localPosition = Vector3.zero;
    }

    public List<SkinAbility> GetCurrentAbilities()
    {
        // Slot 0 comes first; choices without skin data are dropped, so the list holds zero to two
        // abilities, and the same skin in both slots adds its ability twice.
        return new[] { 0, 1 }
            .Select(slot => implementedSkins.SingleOrDefault(o => o.skinID == GetCurrentSkin(slot)))
            .Where(o => o != null)
            .Select(o => o.ability)
            .ToList();
    }

    public bool IsAnyUniqueSkinAvailableToUnlock()
    {
        return GetUniqueSkinsToUnlock().Any();
    }

    /// <summary>
    /// Starts the unlock of the first unique skin whose extra currency has reached its price.
    /// </summary>
    public bool TryToUnlockUniqueSkinDelayed()
    {
        ShopInventoryItem item = GetUniqueSkinsToUnlock().FirstOrDefault(o =>
            MSingleton<GameData>.Instance.currencies.GetAdditionalCurrency(o.extraCurrencyShortCode) >= o.extraCurrencyPrice);
        if (item == null)
        {
            return false;
        }

        // Returns true before the server answers; the item stays unlockable until the callback's
        // RegenerateSkinData updates the lists.
        StartCoroutine(UnlockUniqueSkin(item));
        return true;
    }

    IEnumerator UnlockUniqueSkin(ShopInventoryItem item)
    {
        yield return new WaitForSeconds(UNLOCK_DELAY);
        GsController.UnlockUniqueCharacter(item.shortCode, 1, item.extraCurrencyShortCode, RegenerateSkinData);
    }

    // Skins not owned that the shop prices in one of the additional currencies.
    IEnumerable<ShopInventoryItem> GetUniqueSkinsToUnlock()
    {
        // Codes the shop inventory does not list give null and are dropped here.
        return skinManagement.availableForPurchase
            .Select(o => MSingleton<GameData>.Instance.shopInventoy.GetItemDetails(o))
            .Where(o => o != null && ConstData.ADDITIONAL_CURRENCIES.Contains(o.extraCurrencyShortCode));
    }
}

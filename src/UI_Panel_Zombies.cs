/*
 * Drives a skin selection screen with two slots, each a SkinContainer that holds a skin id and a
 * spawned preview model. Show reads the current skin of both slots from SkinManager and builds
 * their previews. Next and Previous step the active slot through the implemented skins, and Switch
 * toggles the active slot and turns the preview camera toward it. Selecting a skin sets
 * createNewSkins, which makes Hide regenerate the skins of both slots before the previews are
 * destroyed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MUI;
using UnityEngine;
using UnityEngine.UI;

public class UI_Panel_Zombies : MView<UIGamePlayPanel>
{
    /// <summary>
    /// The time, in seconds, that LerpCamera takes to turn toward the other slot.
    /// </summary>
    const float CAMERA_MOVE_DURATION = 0.3f;

    /// <summary>
    /// OnButtonSelect sets this, and Show and Hide clear it. It tells Hide whether SkinManager must
    /// regenerate the slot skins.
    /// </summary>
    public bool createNewSkins;
    public GameObject skinSelectionObject;
    public int currentSlot;
    /// <summary>
    /// Camera angles for each slot, indexed by currentSlot, which is 0 or 1.
    /// </summary>
    public Vector3[] slotLookEulers;
    public Transform previewCamera;
    public SkinContainer[] containers;
    public UI_GamePlayManager uiManager;
    public Text skinNameLabel;
    public Text abilityLabel;
    public Text collectableStatsPrice;
    public Image collectableStatsCurrency;
    public GameObject collectableStats;
    public GameObject btnBuy;
    public Text btnBuyPrice;
    public Image btnBuyCurrency;
    public GameObject btnSelect;
    public GameObject btnSelected;
    /// <summary>
    /// Set while the camera turns between slots. Only OnButtonSwitch checks it, and LerpCamera
    /// clears it when the turn ends.
    /// </summary>
    bool _lockKeys = false;
    List<SkinData> _implementedSkins;
    /// <summary>
    /// The position of the active slot's skin in _implementedSkins, which Next and Previous step
    /// from.
    /// </summary>
    public int currentPreviewIndex;

    public override UIGamePlayPanel Type {
        get { return UIGamePlayPanel.Zombies; }
    }

    void Update() {
        // Escape works as the back button, except while the panel is in transition.
        if(isInTransition == false && Input.GetKeyDown(KeyCode.Escape)) {
            OnButtonBack();
        }
    }

    public override void Show() {
        MSingleton<UiTopBar>.Instance.SetUiBackground(true);
        createNewSkins = false;
        skinSelectionObject.SetActive(true);
        MSingleton<UiTopBar>.Instance.SetVisible(true, true, false, false, false);

        base.Show();

        // The skin list is read again on each Show, before the previews are built, because the
        // previews look skins up in it.
        _implementedSkins = MSingleton<SkinManager>.Instance.implementedSkins;

        containers[0].skinID = MSingleton<SkinManager>.Instance.GetCurrentSkin(0);
        containers[1].skinID = MSingleton<SkinManager>.Instance.GetCurrentSkin(1);

        CreateSkinPreview(0);
        CreateSkinPreview(1);

        var currentSkinData = _implementedSkins.SingleOrDefault(o => o.skinID == containers[currentSlot].skinID);
        // If the skin is not in the list, the index starts at 0.
        currentPreviewIndex = currentSkinData == null ? 0 : _implementedSkins.IndexOf(currentSkinData);
        // The camera is set straight to the slot angle, with no turn animation.
        previewCamera.localEulerAngles = slotLookEulers[currentSlot];

        _lockKeys = false;
        UpdateButtons();

    }

    public override void Hide() {

        // Skins are regenerated only if a selection happened while the panel was open.
        if(createNewSkins) {
            MSingleton<SkinManager>.Instance.GenerateSkinForSlot(0);
            MSingleton<SkinManager>.Instance.GenerateSkinForSlot(1);
            createNewSkins = false;
        }

        MSingleton<SkinManager>.Instance.animationController.SetStartPositions();

        // Preview instances are destroyed on every hide, and Show builds new ones.
        foreach(var container in containers) {
            if(container.skinInstance != null) {
                Destroy(container.skinInstance);
            }
        }

        skinSelectionObject.SetActive(false);
        // Raised so multiplier displays refresh, since skin abilities add to
        // GameData.GetCurrentMultiplayer.
        GlobalMessenger.OnScoreMultiplayersChanged();
       
        base.Hide();

    }

    public override void OnHided() {
        
        MSingleton<UiTopBar>.Instance.SetUiBackground(false);
        base.OnHided();

    }

    IEnumerator LerpCamera() {
        Vector3 targetRot = slotLookEulers[currentSlot];
        var elapsedTime = 0f;
        var startRot = previewCamera.localEulerAngles;

        // LerpAngle takes the short way around 360, so turning from 350 to 10 degrees moves 20
        // degrees, not 340. The loop stops before t reaches 1, so the assignment after it snaps to
        // the exact target.
        while(elapsedTime < CAMERA_MOVE_DURATION) {
            var t = elapsedTime / CAMERA_MOVE_DURATION;
            previewCamera.localEulerAngles = new Vector3(Mathf.LerpAngle(startRot.x, targetRot.x, t),
                Mathf.LerpAngle(startRot.y, targetRot.y, t), Mathf.LerpAngle(startRot.z, targetRot.z, t));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        previewCamera.localEulerAngles = targetRot;

        _lockKeys = false;
    }

    void CreateSkinPreview(int slot) {
        // If the id has no implemented skin, the old preview and labels stay in place.
        var data = _implementedSkins.SingleOrDefault(o => o.skinID == containers[slot].skinID);

        if(data != null) {
            if(containers[slot].skinInstance != null) {
                Destroy(containers[slot].skinInstance);
            }

            // The preview is parented to the slot's skinStot transform and reset to its local
            // origin and rotation.
            containers[slot].skinInstance = Instantiate(data.prefab, containers[slot].skinStot);
            containers[slot].skinInstance.transform.localEulerAngles = Vector3.zero;
            containers[slot].skinInstance.transform.localPosition = Vector3.zero;
            UpdateLabels();
        }
    }

    void UpdateLabels() {
        // An active slot's skin that is not implemented leaves the labels as they are.
        var skinData = _implementedSkins.SingleOrDefault(o => o.skinID == containers[currentSlot].skinID);
        if(skinData == null) {
            return;
        }
        skinNameLabel.text = Language.Get(skinData.nameID);
        abilityLabel.text = Language.Get(skinData.ability.ToString());
    }

    void UpdateButtons() {
        // Every control is hidden first, so only the ones for the current status become visible.
        var status = MSingleton<SkinManager>.Instance.GetSkinStatus(containers[currentSlot].skinID, currentSlot);

        collectableStats.SetActive(false);
        btnSelect.SetActive(false);
        btnBuy.SetActive(false);
        btnSelected.SetActive(false);

        switch (status) {
            case SkinStatus.CanBePurchased:
                // If a purchasable skin is missing from the shop inventory, an error tooltip is
                // shown and all buttons stay hidden.
                var itemDetails = MSingleton<GameData>.Instance.shopInventoy.GetItemDetails(containers[currentSlot].skinID);
                if(itemDetails == null) {
                    MSingleton<PopupManager>.Instance.CreateTooltip(Language.Get("__ERROR"));
                    break;
                }

                // The coin price is checked first, then the token price. An item with neither is
                // shown as collectable with an extra currency, as owned/required, for example
                // 3/10.
                if(itemDetails.coinsPrice > 0) {
                    btnBuyPrice.text = itemDetails.coinsPrice.ToString();
                    btnBuyCurrency.sprite = MSingleton<GameData>.Instance.GetIcon("_COIN");
                    btnBuy.SetActive(true);
                }

                else if(itemDetails.tokensPrice > 0) {
                    btnBuyPrice.text = itemDetails.tokensPrice.ToString();
                    btnBuyCurrency.sprite = MSingleton<GameData>.Instance.GetIcon("_TOKEN");
                    btnBuy.SetActive(true);
                }

                else {
                    foreach(var additionalCurrency in ConstData.ADDITIONAL_CURRENCIES) {
                        if(itemDetails.extraCurrencyShortCode == additionalCurrency) {
                            collectableStatsPrice.text = MSingleton<GameData>.Instance.currencies.GetAdditionalCurrency(additionalCurrency) + "/" + itemDetails.extraCurrencyPrice;                            
                            collectableStatsCurrency.sprite = MSingleton<GameData>.Instance.GetIcon(additionalCurrency);
                            collectableStats.SetActive(true);
                        }
                    }
                }

                break;
            case SkinStatus.CanBeSelected:
                btnSelect.SetActive(true);
                break;
            case SkinStatus.Selected:
                btnSelected.SetActive(true);
                break;
            case SkinStatus.NoActionAvailable:
                break;
            default:
                // Throws for any status value this switch does not list.
                throw new ArgumentOutOfRangeException();
        }
    }


    #region INUTS

    public void OnButtonNext() {
        // The index wraps around: with 5 skins, Next from index 4 goes to 0, and Previous from 0
        // goes to 4.
        currentPreviewIndex++;
        if(currentPreviewIndex == _implementedSkins.Count) {
            currentPreviewIndex = 0;
        }

        // Only the preview changes here. Nothing is bought or selected until a button is pressed.
        containers[currentSlot].skinID = _implementedSkins[currentPreviewIndex].skinID;
        CreateSkinPreview(currentSlot);
        UpdateButtons();
    }

    public void OnButtonPrevious() {
        currentPreviewIndex--;
        if(currentPreviewIndex == -1) {
            currentPreviewIndex = _implementedSkins.Count - 1;
        }

        containers[currentSlot].skinID = _implementedSkins[currentPreviewIndex].skinID;
        CreateSkinPreview(currentSlot);
        UpdateButtons();
    }

    public void OnButtonSwitch() {
        // Ignored while the camera is still turning from the previous switch.
        if(_lockKeys) {
            return;
        }

        currentSlot = currentSlot == 0 ? 1 : 0;

        UpdateLabels();

        var currentSkinData = _implementedSkins.SingleOrDefault(o => o.skinID == containers[currentSlot].skinID);
        // As in Show, an unknown skin falls back to index 0.
        currentPreviewIndex = currentSkinData == null ? 0 : _implementedSkins.IndexOf(currentSkinData);

        _lockKeys = true;
        // The coroutine is started by name, and it releases the lock set above when it finishes.
        StartCoroutine("LerpCamera");

        UpdateButtons();
    }

    public void OnButtonBack() {
        uiManager.SwitchPanel(UIGamePlayPanel.MainMenu);
    }
    
    public void OnButtonSelect() {
        // If selection fails, an error tooltip is shown and the panel returns to the main menu.
        if(MSingleton<SkinManager>.Instance.SelectSkin(containers[currentSlot].skinID, currentSlot) == false) {
            MSingleton<PopupManager>.Instance.CreateTooltip(Language.Get("__ERROR"));
            OnButtonBack();
            return;
        }

        UpdateButtons();
        createNewSkins = true;
    }
    

    public void OnButtonBuy() {
        var gameData = MSingleton<GameData>.Instance;
        var fx = MSingleton<Fasade>.Instance;
        var skin = gameData.shopInventoy.GetItemDetails(containers[currentSlot].skinID);

        if(skin == null) {
            MSingleton<PopupManager>.Instance.CreateTooltip(Language.Get("__ERROR"));
            return;
        }

        // Both the token price and the coin price must be covered. The waiting popup is closed
        // inside the purchase callback.
        if(skin.tokensPrice <= gameData.currencies.Tokens && skin.coinsPrice <= gameData.currencies.Coins) {
            var destroyWairingScreen = MSingleton<PopupManager>.Instance.CreateWaitingPopup(string.Empty, false);
            GsController.PurchaseVirtualGoods(skin.shortCode, 1, skin.coinsPrice > 0 ? 2 : 1, () => {
                // Skin data is regenerated before UpdateButtons so the new status shows.
                // OnButtonSelect then equips the bought skin and marks the slots for regeneration
                // on Hide.
                MSingleton<SkinManager>.Instance.RegenerateSkinData();
                UpdateButtons();
                destroyWairingScreen();
                MSingleton<SoundManager>.Instance.PlaySingleSfx(Sfx_Single.PurchaseComplete);
                OnButtonSelect();

                // Unity's object check makes this false when Fasade or its FX controller is
                // missing or destroyed.
                if(fx && fx.fxController) {
                    fx.fxController.PlayUiComfetti();
                }
            });
        }

        else if(skin.tokensPrice > gameData.currencies.Tokens) {
            // When funds fall short, the token shortage message takes precedence over the coin
            // one.
            MSingleton<PopupManager>.Instance.CreateTooltip(Language.Get("__NO_MONEY_GEM"));
        }

        else if(skin.coinsPrice > gameData.currencies.Coins) {
            MSingleton<PopupManager>.Instance.CreateTooltip(Language.Get("__NO_MONEY_COINS"));
        }
    }

    #endregion

}

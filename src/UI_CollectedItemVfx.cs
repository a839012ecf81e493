/*
 * Shows a collected item's icon and text by restarting the Show animation from its start. It does
 * nothing while the animator is not initialized.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_CollectedItemVfx : MSingleton<UI_CollectedItemVfx> {
    public Image image;
    public Text label;
    public Animator anim;

    public void Show(Sprite icon, string text) {
        if(!anim.isInitialized) {
            return;
        }

        image.sprite = icon;
        label.text = text;
        anim.Play("Show", 0, 0);
    }

}

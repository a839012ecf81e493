/*
 * Singleton tooltip panel that starts hidden. Each Show call activates it, brings it to the front,
 * sets the text, either hides the icon or fills it, and restarts the Show animation. OnHided and
 * PlaySlideSound are public hooks that deactivate the panel and play a random popup sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class TooltipManager : MSingleton<TooltipManager>
{
    public Text label;
    public Image icon;
    public Animator animator;

    public override void Awake()
    {
        base.Awake();
        gameObject.SetActive(false);
    }

    public void Show(string text)
    {
        gameObject.SetActive(true);
        // Being the last sibling makes it draw above the other UI under the same parent.
        transform.SetAsLastSibling();
        label.text = text;
        icon.gameObject.SetActive(false);

        // A normalized time of 0 replays the animation from its start, even when a tooltip is
        // already showing.
        animator.Play("Show", 0, 0f);
    }

    public void Show(string text, Sprite sprite)
    {
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
        label.text = text;

        icon.sprite = sprite;
        icon.gameObject.SetActive(true);

        animator.Play("Show", 0, 0f);
    }

    public void OnHided()
    {
        gameObject.SetActive(false);
    }

    public void PlaySlideSound()
    {
        SoundManager.Instance.PlayRandomSfx(E_SfxRandomType.PopupShowHide, 0f);
    }
}

/*
 * Toggles game sound from a UI button and shows the matching icon and localized on/off label,
 * re-reading it whenever the language changes while the button is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class MuteButton : MonoBehaviour
{
    public Image icon;
    public Sprite[] sprites;
    public Text label;

    void Awake()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnEnable()
    {
        QuickCall<OnLanguageChanged>.RegisterListener(OnLanguageChanged);
        Refresh();
    }

    void OnLanguageChanged(OnLanguageChanged o)
    {
        Refresh();
    }

    public void OnClick()
    {
        SoundManager.OnOffSounds();
        Refresh();
    }

    void OnDisable()
    {
        QuickCall<OnLanguageChanged>.RemoveListner(OnLanguageChanged);
    }

    void OnDestroy()
    {
        QuickCall<OnLanguageChanged>.RemoveListner(OnLanguageChanged);
    }

    void Refresh()
    {
        // Only a volume of exactly zero counts as off; sprites[0] is the off icon and sprites[1]
        // the on icon.
        if (AudioListener.volume == 0)
        {
            icon.sprite = sprites[0];
            label.text = Language.Get("_OFF");
        }
        else
        {
            icon.sprite = sprites[1];
            label.text = Language.Get("_ON");
        }
    }
}

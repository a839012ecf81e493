/*
 * Each time the object is enabled, finds the entry for the current language and applies its font,
 * size and best-fit min/max to the attached Text. With no match the label stays unchanged, and
 * duplicate entries for one language make SingleOrDefault throw.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class LanguageAdjust : MonoBehaviour
{
    Text _label;
    public List<LabelLocalizedData> data;

    void Awake()
    {
        _label = GetComponent<Text>();
    }

    void OnEnable()
    {
        LabelLocalizedData _data = data.SingleOrDefault(o => o.language == Language.CurrentLanguage());
        if (_data != null)
        {
            _label.font = _data.font;
            _label.fontSize = _data.fontSize;
            _label.resizeTextMinSize = _data.min;
            _label.resizeTextMaxSize = _data.max;
        }
    }
}

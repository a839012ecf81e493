using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key, read on first use from the Language text file in Resources. English is the
/// only language shipped.
/// </summary>
public static class Language
{
    static Dictionary<string, string> _texts;

    public static SystemLanguage CurrentLanguage()
    {
        return SystemLanguage.English;
    }

    /// <summary>
    /// Returns the key itself when it has no text.
    /// </summary>
    public static string Get(string key)
    {
        if (_texts == null)
        {
            TextAsset file = Resources.Load<TextAsset>("Language");
            _texts = new Dictionary<string, string>();
            if (file != null)
            {
                JsonUtility.FromJson<LanguageTexts>(file.text).texts.ForEach(o => _texts[o.key] = o.text);
            }
        }
        string text;
        return _texts.TryGetValue(key, out text) ? text : key;
    }
}

[Serializable]
public class LanguageTexts
{
    public List<LanguageText> texts;
}

[Serializable]
public class LanguageText
{
    public string key;
    public string text;
}

[Serializable]
public class LabelLocalizedData
{
    public SystemLanguage language;
    public Font font;
    public int fontSize;
    public int min;
    public int max;
}

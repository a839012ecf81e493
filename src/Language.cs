using System;
using System.Collections.Generic;
using System.Text.Json;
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
            _texts = file == null ? new Dictionary<string, string>() : JsonSerializer.Deserialize<Dictionary<string, string>>(file.text);
        }
        string text;
        return _texts.TryGetValue(key, out text) ? text : key;
    }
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

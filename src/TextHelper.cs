using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Reads the text tables of GameDataManager.Instance.gameData in the player's language. The
/// language is the one saved by SaveLanguageSetting, else the device language when it is one of
/// availableLanguage, else English.
/// </summary>
public static class TextHelper
{
    static string LANGUAGE_SETTING_PREF_KEY = "languageSetting";

    // Listed in the settings menu in this order; ToggleSelected maps a slot's sibling index back
    // to these arrays, so the order must stay. Every entry has its own field in KeyStringPair.
    public static SystemLanguage[] availableLanguage = new SystemLanguage[]
    {
        SystemLanguage.Korean,
        SystemLanguage.English,
        SystemLanguage.Japanese,
        SystemLanguage.ChineseSimplified,
        SystemLanguage.ChineseTraditional,
    };

    // Shown after availableLanguage with a "(beta)" mark; their texts may still be missing, and a
    // missing text falls back to English.
    public static SystemLanguage[] betaLanguage = new SystemLanguage[]
    {
        SystemLanguage.German,
        SystemLanguage.Russian,
        SystemLanguage.Spanish,
        SystemLanguage.Italian,
        SystemLanguage.Indonesian,
        SystemLanguage.Portuguese,
        SystemLanguage.French,
        SystemLanguage.Turkish,
        SystemLanguage.Vietnamese,
        SystemLanguage.Arabic,
    };

    /// <summary>
    /// Raised by SendLanguageChangeEvent, so texts already on screen can be read again.
    /// </summary>
    public static event Action languageChangeEvent;

    static bool languageLoaded = false;
    static SystemLanguage language = SystemLanguage.English;

    public static SystemLanguage currentLanguage
    {
        get
        {
            // Read once; after that only SaveLanguageSetting changes it.
            if (!languageLoaded)
            {
                language = LoadLanguageSetting();
                languageLoaded = true;
            }
            return language;
        }
    }

    static SystemLanguage LoadLanguageSetting()
    {
        if (PlayerPrefs.HasKey(LANGUAGE_SETTING_PREF_KEY))
        {
            SystemLanguage saved;
            // Stored by name, so the choice does not depend on the enum's numbering.
            if (Enum.TryParse(PlayerPrefs.GetString(LANGUAGE_SETTING_PREF_KEY), out saved) && IsSelectable(saved))
            {
                return saved;
            }
            Debug.LogWarning("TextHelper: ignoring saved language " + PlayerPrefs.GetString(LANGUAGE_SETTING_PREF_KEY));
        }

        if (Array.IndexOf(availableLanguage, Application.systemLanguage) >= 0)
        {
            return Application.systemLanguage;
        }
        return SystemLanguage.English;
    }

    static bool IsSelectable(SystemLanguage lang)
    {
        return Array.IndexOf(availableLanguage, lang) >= 0 || Array.IndexOf(betaLanguage, lang) >= 0;
    }

    /// <summary>
    /// Makes lang the current language, keeps it for the next start and tells the listeners.
    /// </summary>
    public static void SaveLanguageSetting(SystemLanguage lang)
    {
        language = lang;
        languageLoaded = true;
        PlayerPrefs.SetString(LANGUAGE_SETTING_PREF_KEY, lang.ToString());
        PlayerPrefs.Save();
        Debug.Log("TextHelper: language set to " + lang);

        SendLanguageChangeEvent();
    }

    public static void SendLanguageChangeEvent()
    {
        if (languageChangeEvent != null)
        {
            languageChangeEvent();
        }
    }

    public static string GetText(string key)
    {
        return GetText(key, currentLanguage);
    }

    /// <summary>
    /// The text in the given language, not the current one (the settings menu names each language
    /// in itself). A missing key gives the key itself.
    /// </summary>
    public static string GetText(string key, SystemLanguage lang)
    {
        KeyStringPair pair;
        if (key != null && GameDataManager.Instance.gameData.TextDictionary.TryGetValue(key, out pair))
        {
            return Pick(pair, lang);
        }
        Debug.LogWarning("TextHelper: no text for key " + key);
        return key;
    }

    /// <summary>
    /// The text of key with {0}, {1}… filled from args.
    /// </summary>
    public static string GetText(string key, params object[] args)
    {
        return Format(key, GetText(key), args);
    }

    /// <summary>
    /// One of the RandomTextList rows whose key is key, picked at random.
    /// </summary>
    public static string GetRandomText(string key)
    {
        List<KeyStringPair> rows = FindRows(GameDataManager.Instance.gameData.RandomTextList, key);
        if (rows.Count == 0)
        {
            Debug.LogWarning("TextHelper: no random text for key " + key);
            return key;
        }
        return Pick(rows[UnityEngine.Random.Range(0, rows.Count)], currentLanguage);
    }

    public static string GetRandomText(string key, params object[] args)
    {
        return Format(key, GetRandomText(key), args);
    }

    /// <summary>
    /// The SequancialTextList rows whose key is key, in table order (lines said one after another).
    /// </summary>
    public static List<KeyStringPair> GetSequancialText(string key)
    {
        List<KeyStringPair> rows = FindRows(GameDataManager.Instance.gameData.SequancialTextList, key);
        if (rows.Count == 0)
        {
            Debug.LogWarning("TextHelper: no sequencial text for key " + key);
        }
        return rows;
    }

    static List<KeyStringPair> FindRows(List<KeyStringPair> table, string key)
    {
        List<KeyStringPair> rows = new List<KeyStringPair>();
        if (table != null)
        {
            foreach (KeyStringPair pair in table)
            {
                if (pair.key == key)
                {
                    rows.Add(pair);
                }
            }
        }
        return rows;
    }

    /// <summary>
    /// A language whose text is not written yet (empty) shows the English text.
    /// </summary>
    static string Pick(KeyStringPair pair, SystemLanguage lang)
    {
        string text = pair.GetString(lang);
        if (string.IsNullOrEmpty(text))
        {
            text = pair.English ?? string.Empty;
        }
        return text;
    }

    static string Format(string key, string text, object[] args)
    {
        if (text == null)
        {
            return null;
        }
        try
        {
            return string.Format(text, args);
        }
        catch (FormatException)
        {
            Debug.LogWarning("TextHelper: text of " + key + " does not fit its arguments: " + text);
            return text;
        }
    }
}

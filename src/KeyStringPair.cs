/*
 * Holds one piece of localized text as a key plus one string field per supported language. It
 * returns the string for a requested SystemLanguage, or for the language set in TextHelper when
 * none is passed. A language without a field of its own falls back to the English text.
 */
using UnityEngine;

public class KeyStringPair
{
    public string key;
    public string Korean;
    public string English;
    public string Japanese;
    public string ChineseSimplified;
    public string ChineseTraditional;
    public string Unknown;
    public string German;
    public string Russian;
    public string Spanish;
    public string Italian;
    public string Indonesian;
    public string Portuguese;
    public string French;
    public string Turkish;
    public string Vietnamese;
    public string Arabic;

    /// <summary>
    /// Reads TextHelper.currentLanguage on each call, so the result follows whatever language is
    /// set there at that moment.
    /// </summary>
    public string GetString()
    {
        return GetString(TextHelper.currentLanguage);
    }

    public string GetString(SystemLanguage language)
    {
        switch (language)
        {
            case SystemLanguage.Korean:
                return Korean;
            case SystemLanguage.English:
                return English;
            case SystemLanguage.Japanese:
                return Japanese;
            case SystemLanguage.ChineseSimplified:
                return ChineseSimplified;
            case SystemLanguage.ChineseTraditional:
                return ChineseTraditional;
            case SystemLanguage.German:
                return German;
            case SystemLanguage.Russian:
                return Russian;
            case SystemLanguage.Spanish:
                return Spanish;
            case SystemLanguage.Italian:
                return Italian;
            case SystemLanguage.Indonesian:
                return Indonesian;
            case SystemLanguage.Portuguese:
                return Portuguese;
            case SystemLanguage.French:
                return French;
            case SystemLanguage.Turkish:
                return Turkish;
            case SystemLanguage.Vietnamese:
                return Vietnamese;
            case SystemLanguage.Arabic:
                return Arabic;
            // Unknown has its own field instead of falling through to English, so this returns
            // whatever that field holds.
            case SystemLanguage.Unknown:
                return Unknown;
            // Any language without a case, such as SystemLanguage.Dutch, gets the English string.
            default:
                return English;
        }
    }
}

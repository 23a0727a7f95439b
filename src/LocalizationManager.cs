using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts in the chosen language. A language is a CSV text asset in Resources,
/// "Localization/&lt;language&gt;" (language as Application.systemLanguage in lower case, e.g.
/// "english"), one row a key: KEY,text[,more texts]. Downloaded rows are merged over it.
/// </summary>
public class LocalizationManager
{
    public const string DEFAULT_LANGUAGE = "english";
    private const string RESOURCES_FOLDER = "Localization/";

    public delegate void LanguageChangedHandler();

    public event LanguageChangedHandler onLanguageChanged;

    public class ArabicMode
    {
        public bool ItsArabic;
    }

    public ArabicMode ItsArabicMode { get; private set; }

    private static LocalizationManager instance;

    private readonly Dictionary<string, string[]> entries = new Dictionary<string, string[]>();
    private string currentLanguage;

    private LocalizationManager()
    {
        ItsArabicMode = new ArabicMode();
    }

    public static LocalizationManager getInstance()
    {
        if (instance == null)
            instance = new LocalizationManager();
        return instance;
    }

    /// <summary>Loads a language, the device's when none is given, English when it has no texts.</summary>
    public void LoadLanguageV2(string _language)
    {
        if (string.IsNullOrEmpty(_language))
            _language = Application.systemLanguage.ToString().ToLower();

        TextAsset asset = Resources.Load<TextAsset>(RESOURCES_FOLDER + _language);
        if (asset == null && _language != DEFAULT_LANGUAGE)
        {
            _language = DEFAULT_LANGUAGE;
            asset = Resources.Load<TextAsset>(RESOURCES_FOLDER + _language);
        }

        entries.Clear();
        if (asset != null)
            MergeLocalizationEntries(CSVReader.SplitCsvDictionary(asset.text, 0, true, ','), false);
        SetLanguage(_language);
    }

    /// <summary>Merges the rows of a text asset and makes its language the current one.</summary>
    public void MergeLocalizationEntries(TextAsset _textAsset, string _language)
    {
        if (_textAsset != null)
            MergeLocalizationEntries(CSVReader.SplitCsvDictionary(_textAsset.text, 0, true, ','), false);
        SetLanguage(_language);
    }

    /// <summary>Adds the rows, replacing rows of the same key; _clear drops the texts held first.</summary>
    public void MergeLocalizationEntries(Dictionary<string, string[]> _entries, bool _clear)
    {
        if (_clear)
            entries.Clear();
        foreach (KeyValuePair<string, string[]> entry in _entries)
            entries[entry.Key] = entry.Value;
    }

    /// <summary>The key's text, or null when the key has none.</summary>
    public string GetText(string _key)
    {
        string[] texts = GetAllText(_key);
        return texts != null && texts.Length > 0 ? texts[0] : null;
    }

    public string[] GetAllText(string _key)
    {
        string[] texts;
        return _key != null && entries.TryGetValue(_key, out texts) ? texts : null;
    }

    public bool hasLanguageLoaded()
    {
        return currentLanguage != null && entries.Count > 0;
    }

    private void SetLanguage(string _language)
    {
        currentLanguage = _language;
        ItsArabicMode.ItsArabic = _language == "arabic";
        if (onLanguageChanged != null)
            onLanguageChanged();
    }
}

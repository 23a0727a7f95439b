/*
 * Wraps lookups on the LocalizationManager singleton. GetRaw and GetAndReplace return the key
 * itself when no text exists, and GetRaw turns a literal backslash-n into a newline. The params
 * overload instead returns missing or empty text unchanged.
 */
using System;
using Reborn;
using SimpleJSON;

public class RebornLocalization {
    public RebornLocalization() {
    }

    public static string Get(string _key) {
        return GetRaw(_key);
    }

    public static string GetRaw(string _key) {
        string text = LocalizationManager.getInstance().GetText(_key);
        if (text == null) {
            return _key;
        }
        return text.Replace("\\n", "\n");
    }

    public static string GetAndReplace(string _key, string _tag, string _replacement) {
        string text = LocalizationManager.getInstance().GetText(_key);
        // As in GetRaw, a missing key falls back to the key itself.
        if (text == null) {
            return _key;
        }
        return text.Replace(_tag, _replacement);
    }

    /// <summary>
    /// The i-th value replaces "[VALUE]" when i is 0 and "[VALUEi]" otherwise, so ("a","b") fills
    /// [VALUE] and [VALUE1].
    /// </summary>
    public static string Get(string _key, params string[] _replacements) {
        string text = LocalizationManager.getInstance().GetText(_key);
        if (_replacements == null || string.IsNullOrEmpty(text)) {
            return text;
        }
        for (int i = 0; i < _replacements.Length; i++) {
            string tag = i == 0 ? "[VALUE]" : string.Format("[VALUE{0}]", i);
            text = text.Replace(tag, _replacements[i]);
        }
        return text;
    }

    public static string[] GetAllText(string _key) {
        return LocalizationManager.getInstance().GetAllText(_key);
    }
}

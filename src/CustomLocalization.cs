/*
 * Fills the attached Text with the localized string for key and refreshes it whenever the language
 * changes while the component is enabled; SetKey changes the key and refreshes at once.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public partial class CustomLocalization : MonoBehaviour
{
    /// <summary>Localization key of the text; a fixed text keeps its key when set again.</summary>
    public string key;
    public bool isFixed;

    private Text cachedText;

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void Awake()
    {
        cachedText = GetComponent<Text>();
        // Awake runs before the first OnEnable, so cachedText is set before either refresh uses
        // it.
        RefreshText();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnEnable()
    {
        LocalizationManager.getInstance().onLanguageChanged += new LocalizationManager.LanguageChangedHandler(OnLanguageChanged);
        RefreshText();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDisable()
    {
        LocalizationManager.getInstance().onLanguageChanged -= new LocalizationManager.LanguageChangedHandler(OnLanguageChanged);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetKey(string _key)
    {
        // SetKey may be called before Awake has run, so the Text is fetched here if it is not
        // cached yet.
        if (cachedText == null)
            cachedText = GetComponent<Text>();
        key = _key;
        this.RefreshText();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnLanguageChanged()
    {
        RefreshText();
    }
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void RefreshText()
    {
        cachedText.text = RebornLocalization.Get(key);
        RebornLocalizationExt.ArabicFix(cachedText);
        // isFixed is set to true after every refresh.
        isFixed = true;
    }
}

/*
 * A UI Text subclass that passes its stored string through RebornLocalizationExt.ArabicFix on
 * every read. When the raw text has Arabic glyphs and fixArabicAlignment is set, it mirrors left
 * anchors to right. The alignment captured in Awake is restored on disable. While playing, enabled
 * instances listen for language changes and reload their text from RebornLocalization using a
 * custom key.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class RebornText : Text
{

    [SerializeField]
    private bool fixArabicAlignment;

    private string unfixedText;

    /// <summary>
    /// Captured in Awake. FixArabicAlignment only flips while the current alignment still equals
    /// this value, and disabling restores it.
    /// </summary>
    private TextAnchor initAlignment;

    [SerializeField]
    [HideInInspector]
    private string customLocalizationKey;

    [SerializeField]
    [HideInInspector]
    private bool customLocalization;

    //check if fixing or pending a task
    private Coroutine arabicTask;
    private bool fixing;
    private bool pendingTask;
    
    /// <summary>
    /// Reads go through ArabicFix, so text returns the processed string while base.text keeps what
    /// was assigned. GetUnfixedText exposes the raw value.
    /// </summary>
    public override string text
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return RebornLocalizationExt.ArabicFix(this, base.text);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        set
        {
            base.text = value;
        }
    }

    public string GetUnfixedText
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        get
        {
            return base.text;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void Awake()
    {
        base.Awake();

        initAlignment = this.alignment;

        // The Application.isPlaying check leaves alignment untouched while in edit mode.
        if (Application.isPlaying && GetUnfixedText.HasArabicGlyphs())
        {
            FixArabicAlignment();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void OnEnable()
    {
        base.OnEnable();

        if (Application.isPlaying)
        {
            // Paired with the removal in OnDisable, so only enabled instances refresh when the
            // language changes.
            LocalizationManager.getInstance().onLanguageChanged += OnLanguageChanged;

            if (customLocalization)
            {
                RefreshText();
            }

            if (GetUnfixedText.HasArabicGlyphs())
            {
                FixArabicAlignment();
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    protected override void OnDisable()
    {
        base.OnDisable();

        if (Application.isPlaying)
        {
            LocalizationManager.getInstance().onLanguageChanged -= OnLanguageChanged;

            if (GetUnfixedText.HasArabicGlyphs())
            {
                // Restores the captured alignment so that re-enabling starts from initAlignment
                // and FixArabicAlignment's equality check can pass again.
                this.alignment = initAlignment;
                ReturnInitAlignment();
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void TryToManualFix(string _text)
    {
        if (_text.HasArabicGlyphs())
        {
            // Coroutines cannot be started on an inactive component, so the request is only
            // flagged in pendingTask.
            if (!isActiveAndEnabled)
            {
                pendingTask = true;
                return;
            }
            pendingTask = false;

            fixing = true;

            //Kill last coroutine
            if (arabicTask != null)
            {
                // Stopping the previous coroutine means only the latest requested string is
                // written at the end of the frame.
                StopCoroutine(arabicTask);
            }

            //Start new coroutine to wait for text write
            arabicTask = StartCoroutine(WaitForWrite(_text, this));
            FixArabicAlignment();
        }
        else
        {
            ReturnInitAlignment();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    IEnumerator WaitForWrite(string _text, Text textComponent)
    {
        // Defers the assignment until the end of the current frame.
        yield return new WaitForEndOfFrame();
        text = RebornLocalizationExt.ArabicFix(this, _text);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void FixArabicAlignment()
    {
        if (!fixArabicAlignment)
        {
            return;
        }

        // Example: an initial UpperLeft becomes UpperRight. A second call then sees UpperRight,
        // which differs from UpperLeft, and leaves it, so flips never stack. Center and right
        // anchors are left unchanged.
        if (initAlignment == this.alignment)
        {
            switch (this.alignment)
            {
                case TextAnchor.UpperLeft:
                    this.alignment = TextAnchor.UpperRight;
                    break;

                case TextAnchor.MiddleLeft:
                    this.alignment = TextAnchor.MiddleRight;
                    break;

                case TextAnchor.LowerLeft:
                    this.alignment = TextAnchor.LowerRight;
                    break;
            }
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void ReturnInitAlignment()
    {
        this.alignment = initAlignment;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void SetKey(string _key)
    {
        // The key is stored even when customLocalization is off. In that case RefreshText returns
        // without changing the text.
        customLocalizationKey = _key;
        RefreshText();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void OnLanguageChanged()
    {
        RefreshText();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void RefreshText()
    {
        // Text is only replaced when custom localization is on and a non-empty key is set.
        // Otherwise the current text stays.
        if (!customLocalization)
        {
            return;
        }

        if (string.IsNullOrEmpty(customLocalizationKey))
        {
            return;
        }

        string _text = RebornLocalization.Get(customLocalizationKey);
        text = _text;
    }
}

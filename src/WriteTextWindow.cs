/*
 * A modal text-entry window. Open sets the title, the input field and the entry animations, and
 * adds an end-edit listener that writes the entered text, passed through an optional validator,
 * into the given Text targets. The OK button closes the window, and Close raises OnWriteNameEnd
 * with the input field's text. OpenForPassword reuses Open with empty initial text and masked
 * input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public partial class WriteTextWindow : GFFWindow
{
    public bool IsOpen { get; private set; }

    protected override void OnDisable()
    {
        base.OnDisable();
        // Matches the subscription made in Open; Close deactivates the object, so this runs after
        // every close.
        okButton.OnClickEvent -= HandleOnClickEvent;
    }
    public void Open(string _initialTex, string _titleKey, int _charactersLimit, TextValidator _textValidator, params Text[] _textsToModify)
    {
        UnityAction<string> call = (newText) =>
        {
            string textToSet = newText;
            if (_textValidator != null)
            {
                textToSet = _textValidator(newText);
            }

            // Reads the field, not the parameter, so it writes to whichever targets the latest
            // Open stored.
            foreach (var textToModify in textsToModify)
            {
                textToModify.text = textToSet;
                textToModify.ArabicFix();
            }
        };

        base.Open();

        NextClick = Time.unscaledTime + .25f;
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 1.0f;
        // Both tweens use From, so the window fades in from transparent and grows from 0.6 to full
        // scale.
        canvasGroup.DOFade(0.0f, 0.35f).From();
        contentParent.localScale = Vector3.one;
        contentParent.DOScale(Vector3.one * .6f, .4f).From();
        inputText.inputType = InputField.InputType.Standard;
        title.text = RebornLocalization.Get(_titleKey);
        title.ArabicFix();
        this.textsToModify = _textsToModify;

        inputText.text = _initialTex;
        inputText.characterLimit = _charactersLimit;
        inputText.ActivateInputField();
        var colorBlock = inputText.colors;
        // In Arabic mode the color multiplier is 0, which zeroes the input field's tint colors.
        colorBlock.colorMultiplier = LocalizationManager.getInstance().ItsArabicMode.ItsArabic ? 0 : 1;
        inputText.colors = colorBlock;
        inputText.onEndEdit.AddListener(call);
        okButton.OnClickEvent += HandleOnClickEvent;
        IsOpen = true;
    }
    public static string PASSWORD_TITLE_KEY = "ENTER_PASSWORD";
    public void OpenForPassword()
    {
        base.Open();
        Open(string.Empty, PASSWORD_TITLE_KEY, 90, null);
        // Set after Open because Open always resets the input type to Standard.
        inputText.inputType = InputField.InputType.Password;
    }

    void HandleOnClickEvent(GameObject _source)
    {
        Close();
    }
    public override void Close(bool _withAnimation = true)
    {
        base.Close(true);

        NextClick = Time.unscaledTime + .25f;
        // Removes every end-edit listener on the field, not just the one Open added.
        inputText.onEndEdit.RemoveAllListeners();
        base.gameObject.SetActive(false);

        if (OnWriteNameEnd != null)
        {
            // Handlers get the raw input text; the validator only affects the Text targets.
            OnWriteNameEnd(inputText.text);
        }
        IsOpen = false;
    }

    public delegate void WriteNameEndHandler(string newText);
    public event WriteNameEndHandler OnWriteNameEnd;
}

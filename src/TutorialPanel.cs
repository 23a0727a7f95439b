using TMPro;
using UnityEngine;
using UnityEngine.UI; 

public partial class TutorialPanel : MonoBehaviour
{
    /// <summary>singelton instance of the class.</summary>
    public static TutorialPanel Instance { get; private set; }

    /// <summary>
    /// Initialize the tutorial panel.
    /// Display the dialog.
    /// </summary>
    /// <param name="_key">Key to match the tutorial object</param>
    /// <param name="_charSprite">Sprite of the character dialog play.</param>
    public void Init(string _key, Sprite _charSprite = null)
    {
        //only one dialog at a time are allowed.
        for (int i = 0; i < characterImgs.Length; i++)
        {
            // All portraits are hidden first so at most one stays visible after matching.
            characterImgs[i].gameObject.SetActive(false);
        }

        // Bounded by characterImgs.Length, so characterText must be at least as long.
        for (int i = 0; i < characterImgs.Length; i++)
        {
            characterText[i].gameObject.SetActive(false);
        }

        bool found = false;
        for (int i = 0; i < characterImgs.Length; i++)
        {
            // Matching is by sprite name, not reference; the first match wins.
            if (_charSprite != null && characterImgs[i].sprite.name == _charSprite.name)
            {
                characterImgs[i].gameObject.SetActive(true);
                found = true;
                // With no match, characterIndex keeps its previous value, so text shows in the
                // last used slot.
                characterIndex = i;
                break;
            }
        }

        if (!string.IsNullOrEmpty(_key))
        {
            if (footer != null) { footer.gameObject.SetActive(true); }

            // An empty key hides the footer instead and leaves no text visible.
            if (characterText[characterIndex] != null)
            {
                characterText[characterIndex].gameObject.SetActive(true);
                characterText[characterIndex].text = RebornLocalization.Get(_key);
                // Applied after setting the text, so the fix works on the localized string.
                characterText[characterIndex].ArabicFix();
            }
        }
        else
        {
            if (footer != null) { footer.gameObject.SetActive(false); }

            if (text != null)
            {
                characterText[characterIndex].gameObject.SetActive(false);
            }
        }
    }

    private void Awake()
    {
        //initiatize the instance.
        Instance = this;
        // Instance is overwritten by whichever panel wakes last.
        for (int i = 0; i < characterImgs.Length; i++)
        {
            characterImgs[i].gameObject.SetActive(false);
        }
    }
    private void OnEnable()
    {
        // Subscribing in OnEnable and removing in OnDisable keeps one handler per enable cycle.
        if (nextButton != null)
            nextButton.OnClickEvent += EndDialog;
    }
    private void OnDisable()
    {
        if (nextButton != null)
            nextButton.OnClickEvent -= EndDialog;
    }

    /// <summary>
    /// Notify the tutorial helper to end the dialog.
    /// </summary>
    private void EndDialog(GameObject _source)
    {
        GameFSM.tutorialHelper.EndTutorialDialog();
    }
}

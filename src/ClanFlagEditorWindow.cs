/*
 * Edits a clan banner through eight swatch selectors and keeps a live preview in the city's banner
 * capture. Open loads a banner, initializes each selector with this window, then pushes the
 * banner's values into them. After that, each selector change calls OnToggleChanged, which copies
 * the eight values back into bannerData and re-captures. Save passes the serialized edited banner
 * to the creation content; Back, or a clan-window close, restores the Base64 string remembered at
 * entry.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;


public partial class ClanFlagEditorWindow : MonoBehaviour
{

    /// <summary>
    /// Remembers the Base64 string so Back can restore it later; calling the ClanBanner overload
    /// directly leaves entryBase64 as it was.
    /// </summary>
    public void Open (string _base64Str, ClanWindowCreateContent _createContent)
    {
        entryBase64 = _base64Str;
        createContent = _createContent;
        Open(new ClanBanner(_base64Str));
    }

    /// <summary>
    /// With no argument, the previously held bannerData is reopened. Selectors are initialized
    /// before SetData so their listeners exist, and isSetup is set last so the values SetData
    /// writes do not count as edits.
    /// </summary>
    public void Open (ClanBanner data = null)
    {
        if(data!=null){
             bannerData = data;
        }
        bannerData.isEmpty = false;

        SetCaptureData();
        logoModel.Initialize(this);
        patternModel.Initialize(this);
        shape.Initialize(this);
        patternMainColor.Initialize(this);
        patternSecondayColor.Initialize(this);
        patternTrimColor.Initialize(this);
        logoMainColor.Initialize(this);
        logoSecondayColor.Initialize(this);

        SetData(bannerData);
        isSetup = true;
    }

    public void OnEnable ()
    {
        cancelButton.OnClickEvent += OnBackButtonClicked;
        saveChangesButton.OnClickEvent += OnSaveButtonClicked;
       
        // Closing the clan windows while this editor is enabled reverts the banner the same way
        // Back does.
        ClanWindow.OnClanWindowsClosed += ResetFlag;
    }

    public void OnDisable()
    {
        cancelButton.OnClickEvent -= OnBackButtonClicked;
        saveChangesButton.OnClickEvent -= OnSaveButtonClicked;
        ClanWindow.OnClanWindowsClosed -= ResetFlag;
    }

    public void OnSaveButtonClicked (GameObject _source)
    {
        createContent.OnFlagEditorWindowClose(bannerData.ToBase64());
    }

    public void OnBackButtonClicked (GameObject _source)
    {
        // Reverts the dropdowns to the entry state; the change events they fire are ignored while
        // SetData runs.
        SetData(new ClanBanner(entryBase64));
        createContent.OnFlagEditorWindowClose(entryBase64);
        CityManager.Instance.BannerCapture.SetDataAndCapture(entryBase64);
    }

    /// <summary>
    /// Only a true state with isSetup set copies the selectors into bannerData; calls arriving
    /// while SetData writes values fall through.
    /// </summary>
    public void OnToggleChanged (bool state)
    {
        if (state)
        {
            if (isSetup){
                bannerData.shape = shape.swatch.value;
                bannerData.pattern = patternModel.swatch.value;
                bannerData.icon = logoModel.swatch.value;
                bannerData.patternSwatch1 = patternMainColor.swatch.value;
                bannerData.patternSwatch2 = patternSecondayColor.swatch.value;
                bannerData.trimSwatch = patternTrimColor.swatch.value;
                bannerData.iconSwatch1 = logoMainColor.swatch.value;
                bannerData.iconSwatch2 = logoSecondayColor.swatch.value;

                SetCaptureData();
            }
        }
    }

    /// <summary>
    /// The given banner object itself becomes bannerData. isSetup is cleared during the writes and
    /// restored afterwards, so a call made before setup leaves it false.
    /// </summary>
    void SetData (ClanBanner data)
    {
        bool wasSetup = isSetup;
        isSetup = false;
        bannerData = data;
        bannerData.shape = data.shape;
        bannerData.pattern = data.pattern;
        bannerData.icon = data.icon;
        shape.swatch.value = data.shape;
        logoModel.swatch.value = data.icon;
        patternModel.swatch.value = data.pattern;
        patternMainColor.swatch.value = data.patternSwatch1;
        patternSecondayColor.swatch.value = data.patternSwatch2;
        patternTrimColor.swatch.value = data.trimSwatch;
        logoMainColor.swatch.value = data.iconSwatch1;
        logoSecondayColor.swatch.value = data.iconSwatch2;
        isSetup = wasSetup;
    }

	

    void SetToggles ()
    {
    }



    /// <summary>
    /// Counts only children that carry a Toggle, so the result is a position among toggles, not a
    /// child index: children [Toggle off, Text, Toggle on] give 1. Returns -1 when no toggle is on.
    /// </summary>
    int GetToggleGroupIndex (Transform root)
    {
        int index = 0;
        for (int i = 0; i < root.childCount; i++)
        {
            var toggle = root.GetChild(i).GetComponent<Toggle>();
            if (toggle != null)
            {
                if (toggle.isOn)
                    return index;
                else
                    index++;
            }
        }
        return -1;
    }

    /// <summary>
    /// Uses the same toggle-only counting; a position past the last toggle turns nothing on.
    /// </summary>
    void SetToggleGroupIndex (Transform root, int position)
    {
        var index = 0;
        for (int i = 0; i < root.childCount; i++)
        {
            var toggle = root.GetChild(i).GetComponent<Toggle>();
            if (toggle != null)
            {
                if (index == position)
                {
                    toggle.isOn = true;
                    break;
                }
                else
                    index++;
            }
        }
    }

    void SetCaptureData ()
    {

        CityManager.Instance.BannerCapture.SetDataAndCapture(bannerData);
    }

    void SetupSelectors ()
    {
    }

    void InstantiateClones (GameObject template, int count)
    {
    }

    public void ResetFlag(){
        OnBackButtonClicked(null);
    }

}

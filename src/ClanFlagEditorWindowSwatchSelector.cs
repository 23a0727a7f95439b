/*
 * Steps one swatch value with previous and next buttons and forwards each change to the editor
 * window, so the banner updates.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class ClanFlagEditorWindowSwatchSelector : MonoBehaviour {

    /// <summary>
    /// Click handlers are removed before being added, so repeated calls keep one subscription each.
    /// The window may be null, in which case changes are not forwarded.
    /// </summary>
    public void Initialize(ClanFlagEditorWindow _window = null){
        swatch.onValueChanged.AddListener(SetColor);
        window = _window;
        index = swatch.value; 
        if(totalCount!=null) totalCount.text = swatch.options.Count.ToString();
        previousColor.OnClickEvent -= PreviousColorOnClickHandler;
        previousColor.OnClickEvent += PreviousColorOnClickHandler;
        nextColor.OnClickEvent -= NextColorOnClickHandler;
        nextColor.OnClickEvent+=NextColorOnClickHandler;
    }

    public void SetColor(int i){
        swatch.RefreshShownValue();
        index = i;
        if(window!=null){
            window.OnToggleChanged(true);
        }
    }

    public void OnDestroy(){
        swatch.onValueChanged.RemoveAllListeners();
        previousColor.OnClickEvent -= PreviousColorOnClickHandler;
        nextColor.OnClickEvent -= NextColorOnClickHandler;
    }

    /// <summary>
    /// Wraps around: with three options, index 2 goes to 0.
    /// </summary>
    void NextColorOnClickHandler (GameObject _source)
    {
        if(index == swatch.options.Count-1)
            index = 0;
        else
            index ++;
        
        swatch.value = index;
        swatch.RefreshShownValue();
        if(window!=null){
            window.OnToggleChanged(true);
        }
    }

    void PreviousColorOnClickHandler (GameObject _source)
    {
        // From index 0 it wraps to the last option, for example 2 when there are three.
        if(index == 0)
            index = swatch.options.Count-1;
        else
            index--;

        swatch.value = index;
        swatch.RefreshShownValue();
        if(window!=null){
            window.OnToggleChanged(true);
        }
    }
}

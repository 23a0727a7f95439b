/*
 * Shows one fighter stat as a slider value with an optional icon, whose sprite changes only when
 * both the Image field and the passed sprite are non-null.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class FighterStat : MonoBehaviour
{
    [SerializeField]
    private Image icon;

    [SerializeField]
    private Slider barSlider;

    public void SetData(float _sliderValue, Sprite _icon = null)
    {
        barSlider.value = _sliderValue;

        if (icon != null)
        {
            if (_icon != null)
            {
                icon.sprite = _icon;
            }
        }
    }
}

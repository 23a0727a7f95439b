/*
 * Colors a slider's fill image from a gradient evaluated at the slider value, on each change and
 * once in Awake for the starting value.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Slider))]
public partial class SliderColorChanger : MonoBehaviour
{
    private void Awake()
    {
        Slider m_Slider;

        m_Slider = GetComponent<Slider>();
        fillImg = m_Slider.fillRect.GetComponent<Image>();
        m_Slider.onValueChanged.AddListener(OnValueChanged);
        OnValueChanged(m_Slider.value);
    }

    private void OnValueChanged(float _value)
    {
        fillImg.color = gradientSO.gradient.Evaluate(_value);
    }
}

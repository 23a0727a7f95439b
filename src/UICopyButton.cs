/*
 * Registers OnClick on the Button that the same GameObject must carry as soon as the component
 * wakes.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class UICopyButton : MonoBehaviour
{
    private void Awake()
    {
        Button button = GetComponent<Button>();
        button.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        if (!Application.isEditor)
        {
        }
    }
}

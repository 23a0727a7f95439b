/*
 * Fades the attached UI Text fully in or out over a quarter second; Awake caches the Text before
 * Toggle can use it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TacticTextController : MonoBehaviour
{
    Text myText;

    private void Awake()
    {
        myText = GetComponent<Text>();
    }

    public void Toggle(bool _enable)
    {
        if (_enable)
        {
            myText.DOFade(1, 0.25f);
        }
        else
        {
            myText.DOFade(0, 0.25f);
        }
    }
}

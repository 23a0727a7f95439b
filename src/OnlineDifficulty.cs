/*
 * Drives one difficulty-choice button. Its click handler is attached only while the component is
 * enabled. A click marks the button selected and raises OnDifficultyClicked with the button's
 * difficulty. Initialize sets the selected look from a given difficulty, and Toggle sets whether
 * the button can be clicked.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class OnlineDifficulty : MonoBehaviour
{

    public event Action<MatchDifficulties> OnDifficultyClicked;

    private void OnEnable()
    {
        rebornButton.OnClickEvent += HandleOnClickEvent;
    }

    private void OnDisable()
    {
        rebornButton.OnClickEvent -= HandleOnClickEvent;
    }

    /// <summary>
    /// Selected state is set when the given difficulty equals this button's own, and cleared
    /// otherwise.
    /// </summary>
    public void Initialize(MatchDifficulties _difficulty)
    {
        if (difficulty != _difficulty)
        {
            Unselect();
        }
        else
        {
            Select();
        }
    }

    private void HandleOnClickEvent(GameObject _source)
    {
        // Only this button is marked here; no other buttons are cleared by this method.
        Select();

        if (OnDifficultyClicked != null)
        {
            OnDifficultyClicked(difficulty);
        }

    }
    public void Select()
    {
        selectedBackground.gameObject.SetActive(true);
    }

    public void Unselect()
    {
        selectedBackground.gameObject.SetActive(false);
    }

    public void Toggle(bool _toggle)
    {
        // Changes clickability only, not the selected background.
        rebornButton.interactable = _toggle;
    }
}

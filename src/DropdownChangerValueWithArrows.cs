/*
 * Lets two arrow buttons step a dropdown's selection forward or back with wraparound. It keeps a
 * cached index in step with the dropdown and can show the option count. Handlers are attached on
 * enable and detached on disable.
 */
using UnityEngine;
using UnityEngine.Events;

public partial class DropdownChangerValueWithArrows : MonoBehaviour
{
    public void OnEnable()
    {
        // Removing each handler before adding it keeps repeated enables from subscribing the same
        // handler twice.
        previosResult.OnClickEvent -= this.PreviousColorOnClickHandler;
        previosResult.OnClickEvent += this.PreviousColorOnClickHandler;
        nextResult.OnClickEvent -= this.NextColorOnClickHandler;
        nextResult.OnClickEvent += this.NextColorOnClickHandler;
        dropdown.onValueChanged.AddListener(new UnityAction<int>(this.SetColor));
        index = dropdown.value;
        if (totalCount != null)
        {
            totalCount.text = dropdown.options.Count.ToString();
        }
    }

    public void SetColor(int i)
    {
        index = i;
        dropdown.RefreshShownValue();
    }

    public void OnDisable()
    {
        nextResult.OnClickEvent -= this.NextColorOnClickHandler;
        previosResult.OnClickEvent -= this.PreviousColorOnClickHandler;
        // This clears every onValueChanged listener, not only the one added in OnEnable.
        dropdown.onValueChanged.RemoveAllListeners();
    }

    private void NextColorOnClickHandler(GameObject _source)
    {
        // Wraps from the last option to the first; with 4 options, index 3 becomes 0.
        if (index == dropdown.options.Count - 1)
        {
            index = 0;
        }
        else
        {
            index++;
        }
        dropdown.value = index;
        dropdown.RefreshShownValue();
    }

    private void PreviousColorOnClickHandler(GameObject _source)
    {
        if (index == 0)
        {
            index = dropdown.options.Count - 1;
        }
        else
        {
            index--;
        }
        dropdown.value = index;
        dropdown.RefreshShownValue();
    }
}

/*
 * One selectable row in a picker, showing an option's image and reporting a click through
 * OnRowSelected.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class OffersConfiguratorSelectTemplate : MonoBehaviour
{
    public event ClickedButton OnRowSelected;

    #region PUBLIC_METHODS
    public void OnEnable()
    {
        this.button.OnClickEvent += OnRowClicked;
    }

    public void OnDisable()
    {
        this.button.OnClickEvent -= OnRowClicked;
    }

    public void Initialize(Dropdown.OptionData _info, int _index)
    {
        index = _index;
        bg.sprite = _info.image;
    }

    private void OnRowClicked(GameObject _source)
    {
        if (this.OnRowSelected != null)
        {
            // Reports one less than the stored index, so a row initialized with 3 raises 2.
            this.OnRowSelected(this.index - 1);
        }
    }

    public void DeselectRow()
    {
        selected.gameObject.SetActive(false);
    }

    public void SelectRow()
    {
        selected.gameObject.SetActive(true);
    }
    #endregion
}

/*
 * Manages a list of booster rows cloned from a hidden template. The add button opens a selection
 * window whose callback hands back the chosen consumables to instantiate, and GetItems collects
 * the rows as reward entries. Each row's change event is relayed through OnValueChange, which
 * raises this component's OnSomethingChange and resets the background from the Valid/NotValid
 * color to the regular one. In highlighted mode only one row is allowed, and Initialize locks the
 * buttons hidden for the HIGHLITEDSTATUEBOOSTER layout on a non-booster configurator.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class OfferEntryBoosterConfigurator : MonoBehaviour
{
    public delegate void SomethingChange();
    public event SomethingChange OnSomethingChange;

    /// <summary>
    /// Polled each frame: the add button hides once a highlighted list holds its single row,
    /// clear-all hides on an empty list, and dontActiveButtons keeps Initialize's hidden state from
    /// being undone.
    /// </summary>
    public void Update()
    {
        if (isHighlighted && createdConsumbales.Count == 1) {
            addConsumables.gameObject.SetActive(false);
        }
        else if(!dontActiveButtons) {
            addConsumables.gameObject.SetActive(true);
        }

        if(createdConsumbales.Count == 0) {
            clearAll.gameObject.SetActive(false);
        }else if(!dontActiveButtons) {
            clearAll.gameObject.SetActive(true);
        }
    }

    public void OnEnable()
    {
        clearAll.OnClickEvent += OnClearAllClicked;
        RestartColor();
        addConsumables.OnClickEvent += OnAddButtonClick;
    }

    public void OnDisable()
    {
        addConsumables.OnClickEvent -= OnAddButtonClick;
        clearAll.OnClickEvent -= OnClearAllClicked;
    }

    public void Initialize(GameOfferContent.GameOffersWindowLayout _layout)
    {
        if (!isBooster && _layout == GameOfferContent.GameOffersWindowLayout.HIGHLITEDSTATUEBOOSTER) {
            addConsumables.gameObject.SetActive(false);
            clearAll.gameObject.SetActive(false);
            error.SetActive(true);
            // Existing rows are removed and dontActiveButtons is set, so Update cannot show the
            // buttons again.
            ClearTemplates();
            dontActiveButtons = true;
        }
        else {
            addConsumables.gameObject.SetActive(true);
            clearAll.gameObject.SetActive(true);
            error.SetActive(false);
            dontActiveButtons = false;
        }
    }

    public List<ChestReward.ItemOrLootTable> GetItems()
    {
        List<ChestReward.ItemOrLootTable> rpta = new List<ChestReward.ItemOrLootTable>();

        for (int i = 0; i < createdConsumbales.Count; i++) {
            ChestReward.ItemOrLootTable tmp = createdConsumbales[i].GetItem();
            // Rows with a quantity of zero or less are left out of the result.
            if (tmp.quantityOrRolls > 0) {
                rpta.Add(tmp);
            }
        }

        return rpta;
    }

    public void SetContent(List<ChestReward.ItemOrLootTable> _content)
    {
        ClearTemplates();
        for (int i = 0; i < _content.Count; i++) {
            // Rebuilds rows from saved entries, each given a ConsumableItemData holding only the
            // path, which is enough for its label and GetItem.
            ConsumableItemData tmp = new ConsumableItemData();
            tmp.objPath = _content[i].itemOrPath;
            OfferEntryBooster template = InstantiateTemplate();
            template.Initialize(tmp, this);
            template.quantity.text = _content[i].quantityOrRolls.ToString();
        }
    }

    public void ClearTemplates()
    {
        OnValueChange();
        RestartColor();
        for (int i = 0; i < createdConsumbales.Count; i++) {
            createdConsumbales[i].OnSomethingChange -= OnValueChange;
            // The handler is removed before Destroy, which only takes effect at the end of the
            // frame, so dying rows no longer notify this configurator.
            Destroy(createdConsumbales[i].gameObject);
        }
        createdConsumbales.Clear();
        addedConsumables.Clear();
    }

    public void RemoveTemplate(ConsumableItemData _item, OfferEntryBooster _template)
    {
        OnValueChange();
        _template.OnSomethingChange -= OnValueChange;
        createdConsumbales.Remove(_template);
        addedConsumables.Remove(_item);
    }

    public void CallbackFromBoosterConsumbleWindow(List<ConsumableItemData> _consumablesToAdd)
    {
        addedConsumables = _consumablesToAdd;
        InstantiateConsumablesTemplates();
    }

    public void Valid() 
    {
        bg.color = validColor;
    }

    public void NotValid()
    {
        bg.color = invalidColor;
    }

    public void RestartColor()
    {
        if (bg != null) {
            bg.color = regularColor;
        }
    }

    private void InstantiateConsumablesTemplates()
    {
        OfferEntryBooster tmp;

        for (int i = 0; i < addedConsumables.Count; i++) {
            // Highlighted mode keeps only the first selected consumable.
            if (isHighlighted && i > 0) {
                break;
            }
            tmp = InstantiateTemplate();
            tmp.Initialize(addedConsumables[i], this);
        }
    }

    private OfferEntryBooster InstantiateTemplate()
    {
        OnValueChange();
        // The prototype stays inactive in the scene and is switched on only while cloned, so the
        // copy starts active. SetParent keeps the world transform by default, so scale and local
        // position are reset under the template's parent.
        template.gameObject.SetActive(true);

        OfferEntryBooster rpta = Instantiate(template);
        rpta.transform.SetParent(template.transform.parent);
        rpta.transform.localScale = Vector3.one;
        rpta.transform.localPosition = Vector3.zero;
        createdConsumbales.Add(rpta);
        rpta.OnSomethingChange += OnValueChange;

        template.gameObject.SetActive(false);

        return rpta;
    }

    private void OnValueChange()
    {
        if (OnSomethingChange != null) {
            OnSomethingChange();
        }

        RestartColor();
    }

    private void OnClearAllClicked(GameObject _source)
    {
        ClearTemplates();
    }

    private void OnAddButtonClick(GameObject _source)
    {
        window.Open(isBooster, this, addedConsumables, isHighlighted);
    }
}

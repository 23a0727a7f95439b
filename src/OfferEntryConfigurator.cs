/*
 * Lets the user edit a list of offer rows, each cloned from a hidden template row and kept in
 * items with its events hooked to this object. Rows come from Add clicks or from SetContent, and
 * leave through their own delete event, Clear All or ClearTemplates. Any row edit, add or removal
 * goes through OnValueChange, which re-raises OnSomethingChange and resets the background to the
 * regular colour. Valid and NotValid tint the background, and GetContet returns the rows with a
 * positive quantity.
 */
using System.Collections.Generic; 
using UnityEngine;
using UnityEngine.UI;

public partial class OfferEntryConfigurator : MonoBehaviour
{
    #region BASIC_METHODS
    public event OfferEntry.SomethingChange OnSomethingChange;


    /// <summary>
    /// Runs every frame, so Clear All is shown exactly while at least one row exists, whatever
    /// InitializeStatues set.
    /// </summary>
    public void Update()
    {
        if(items.Count>0)
        {
            clearAllButton.gameObject.SetActive(true);
        }
        else
        {
            clearAllButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each row's handler is removed before it is added, so repeated enables leave one subscription
    /// per row, not several.
    /// </summary>
    public void OnEnable()
    {
        template.gameObject.SetActive(false);
        clearAllButton.OnClickEvent += OnClearAllClicked;
        for (int i = 0; i < items.Count; i++)
        {
            items[i].OnSomethingChange -= OnValueChange;
            items[i].OnSomethingChange += OnValueChange;
        }
        bg.color = regularColor;
        addButton.OnClickEvent += OnAddTemplateClicked;
    }

    /// <summary>
    /// Only the row change events and button clicks are unhooked here.
    /// </summary>
    public void OnDisable()
    {

        for (int i = 0; i < items.Count; i++)
        {
            items[i].OnSomethingChange -= OnValueChange;
        }

        clearAllButton.OnClickEvent -= OnClearAllClicked;
        addButton.OnClickEvent -= OnAddTemplateClicked;
    }

    #endregion

    #region PUBLIC_METHODS
    /// <summary>
    /// The booster-scroll layout hides both buttons, shows the error object and empties the list.
    /// </summary>
    public void InitializeStatues(GameOfferContent.GameOffersWindowLayout _layout)
    {   
        if (_layout == GameOfferContent.GameOffersWindowLayout.ITEMSSCROLLWITHBOOSTER)
        {
            addButton.gameObject.SetActive(false);
            clearAllButton.gameObject.SetActive(false);
            error.SetActive(true);
            ClearTemplates();
        }
        else
        {
            addButton.gameObject.SetActive(true);
            clearAllButton.gameObject.SetActive(true);
            error.SetActive(false);
        }
    }

    /// <summary>
    /// A row is kept only when its quantity text parses to an int above zero: "3" is kept, while
    /// "0", "" or "abc" are dropped. The returned list holds the live row objects.
    /// </summary>
    public List<OfferEntry> GetContet()
    {
        List<OfferEntry> list = new List<OfferEntry>();
        for (int i = 0; i < items.Count; i++)
        {
            int value = 0;
            bool result = int.TryParse(items[i].quantity.text, out value);

            if(result && value > 0)
            {
                list.Add(items[i]);
            }
        }

        return list;
    }

    /// <summary>
    /// Replaces all rows with one per content entry, writing its quantity and a 0 to 4 option
    /// index. For example "Statues/Fighter_Statue_Silver" gives 2 when _statues is true, and
    /// Rarity.R4 gives 3 otherwise. An unmatched path leaves the index as cloned from the template.
    /// </summary>
    public void SetContent(List<ChestReward.ItemOrLootTable> _content,bool _statues)
    {
        ClearTemplates();
        for (int i = 0; i < _content.Count; i++)
        {
            // InstantiateTemplate already raises a change event here, before the quantity and
            // index are written.
            OfferEntry instance = InstantiateTemplate();
            instance.quantity.text = _content[i].quantityOrRolls.ToString();
            if(_statues)
            {
                switch (_content[i].itemOrPath)
                {
                    case ("Statues/Fighter_Statue_Equiped"):
                        instance.value.value = 0;
                        break;
                    case ("Statues/Fighter_Statue_Gold"):
                        instance.value.value = 1;
                        break;
                    case ("Statues/Fighter_Statue_Silver"):
                        instance.value.value = 2;
                        break;
                    case ("Statues/Fighter_Statue_Marble"):
                        instance.value.value = 3;
                        break;
                    case ("Statues/Fighter_Statue_Wood"):
                        instance.value.value = 4;
                        break;
                }
            }
            else
            {
                switch (_content[i].rarity)
                {
                    case Rarity.R1:
                        instance.value.value = 0;
                        break;
                    case Rarity.R2:
                        instance.value.value = 1;
                        break;
                    case Rarity.R3:
                        instance.value.value = 2;
                        break;
                    case Rarity.R4:
                        instance.value.value = 3;
                        break;
                    case Rarity.R5:
                        instance.value.value = 4;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// The list is cleared only after the loop, because removing entries while indexing would skip
    /// rows. Listeners are not notified here.
    /// </summary>
    public void ClearTemplates()
    {
        for (int i = 0; i < items.Count; i++)
        {
            OfferEntry t = items[i];
            t.OnSomethingChange -= OnValueChange;
            Destroy(t.gameObject);
        }

        items.Clear();
        RestartColor();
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
        bg.color = regularColor;
    }
    #endregion

    #region PRIVATE_METHODS
    /// <summary>
    /// Any edit drops an earlier valid or invalid tint, so the content must be checked again to get
    /// one.
    /// </summary>
    private void OnValueChange()
    {
        if (OnSomethingChange != null)
        {
            OnSomethingChange();
        }
        RestartColor();
    }

    private void OnClearAllClicked(GameObject _source)
    {
        // Listeners are notified after the rows are removed from the list.
        ClearTemplates();
        OnValueChange();
    }

    /// <summary>
    /// The row is taken out of items before listeners run, so they see the reduced list; the
    /// GameObject is destroyed last.
    /// </summary>
    private void OnRemoveTemplateClicked(OfferEntry _entry)
    {
        _entry.OnDeleteItem -= OnRemoveTemplateClicked;
        _entry.OnSomethingChange -= OnValueChange;
        items.Remove(_entry);
        OnValueChange();
        Destroy(_entry.gameObject);
    }

    private void OnAddTemplateClicked(GameObject _source)
    {
        InstantiateTemplate();
    }

    /// <summary>
    /// The template is made active only for the copy, so the clone starts active while the template
    /// stays hidden.
    /// </summary>
    private OfferEntry InstantiateTemplate()
    {
        template.gameObject.SetActive(true);
        OfferEntry instance = Instantiate(template);
        // The clone shares the template's parent; scale and local position are reset.
        instance.transform.SetParent(template.transform.parent);
        instance.transform.localScale = Vector3.one;
        instance.transform.localPosition = Vector3.zero;
        items.Add(instance);
        template.gameObject.SetActive(false);
        instance.OnDeleteItem += OnRemoveTemplateClicked;
        instance.OnSomethingChange += OnValueChange;
        OnValueChange();
        return instance;
    }
    #endregion
}

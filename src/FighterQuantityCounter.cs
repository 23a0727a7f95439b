/*
 * Shows one fighter class restriction as an icon with a count. Initialize stores the restriction,
 * sets the sprite and initial text, and subscribes to the restriction's refresh event. Each
 * refresh then recomputes the count from GetFightersTypeDiff and switches the icon and text
 * between the default and disabled colors. The subscription is removed on destroy. Refresh needs
 * Initialize to have run first.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class FighterQuantityCounter : MonoBehaviour
{
    public void Initialize(FighterClassRestrictionsSV _fighterClassRestriction)
    {
        this.restrictionSV = _fighterClassRestriction;
        if (this.classIcon != null)
        {
            this.classIcon.sprite = FighterManager.Instance.GetClassSprite(_fighterClassRestriction.fighterType);
        }
        // Quantity zero marks the icon and hides the quantity text when they are set.
        if (_fighterClassRestriction.quantity == 0)
        {
            if (this.classIcon != null)
            {
                this.classIcon.color = Color.red;
            }
            if (this.quantityText != null)
            {
                this.quantityText.gameObject.SetActive(false);
            }
        }
        else if (this.classIcon != null)
        {
            this.classIcon.color = Color.white;
        }
        if (this.quantityText != null)
        {
            // HERO always gets the wide layout and visible text, even when a zero quantity hid the
            // text just above.
            if (_fighterClassRestriction.fighterType == FighterTypes.HERO)
            {
                this.SetWidth(true);
                this.quantityText.gameObject.SetActive(true);
            }
            this.quantityText.text = string.Format("x{0}", _fighterClassRestriction.quantity.ToString());
        }
        // Removing the handler before adding it keeps a single subscription when Initialize is
        // called more than once.
        this.restrictionSV.OnRefresh -= new MatchRestrictionSerializedValues.RefreshHandler(this.HandleOnRestrictionRefresh);
        this.restrictionSV.OnRefresh += new MatchRestrictionSerializedValues.RefreshHandler(this.HandleOnRestrictionRefresh);
    }

    private void OnDestroy()
    {
        if (this.restrictionSV != null)
        {
            this.restrictionSV.OnRefresh -= new MatchRestrictionSerializedValues.RefreshHandler(this.HandleOnRestrictionRefresh);
        }
    }

    private void HandleOnRestrictionRefresh()
    {
        this.Refresh();
    }

    public void Refresh()
    {
        this.RefreshQuantity(this.restrictionSV.GetFightersTypeDiff());
    }

    private void RefreshQuantity(int _quantity)
    {
        // For example, a quantity of 3 and a difference of 1 give 2, shown as "2/3" unless the
        // multiplier form is used.
        int shownCount = this.restrictionSV.quantity - _quantity;
        if (this.quantityText != null)
        {
            if (this.quantityAsMultiplier)
            {
                // The multiplier form ignores the difference and always shows the full quantity,
                // such as "x3".
                this.quantityText.text = string.Format("x{0}", this.restrictionSV.quantity);
            }
            else
            {
                this.quantityText.text = string.Format("{0}/{1}", shownCount, this.restrictionSV.quantity);
            }
        }
        // A difference of zero or less switches both the icon and the text to the disabled color.
        if (_quantity > 0)
        {
            if (this.classIcon != null)
            {
                this.classIcon.color = this.defaultColor;
            }
            if (this.quantityText != null)
            {
                this.quantityText.color = this.defaultColor;
            }
        }
        else
        {
            if (this.classIcon != null)
            {
                this.classIcon.color = this.disabledColor;
            }
            if (this.quantityText != null)
            {
                this.quantityText.color = this.disabledColor;
            }
        }
    }

    public void SetWidth(bool _withQuantity)
    {
        // Without a LayoutElement on this object, the call does nothing.
        if (base.GetComponent<LayoutElement>() != null)
        {
            if (_withQuantity)
            {
                base.GetComponent<LayoutElement>().minWidth = this.widthWithQuantity;
            }
            else
            {
                base.GetComponent<LayoutElement>().minWidth = this.widthWithNoQuantity;
            }
        }
    }
}

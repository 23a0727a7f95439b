/*
 * Backs one color slot in a customization window. The slot shows either a plain brush stroke
 * tinted with a color, or, when a bottle type is given, an item view in place of the stroke.
 * SetTint switches between the two and records whether the slot is modified. SetDisabled hides
 * every part and marks the slot hidden. ResetSlot re-applies the stroke color as an unmodified
 * tint, tells the parent window, and zeroes the item amount.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class ColorSlot : Toggle {

	[SerializeField] Text m_name = null;
	[SerializeField] Image m_brushStroke = null;
	Color m_tint;
	bool m_isModified = false;
	bool m_isHidden = false;
	TintReward m_data;

	public bool IsModified { get { return m_isModified; } }

    public UICustomizationItem Item
    {
        get { return m_item;}
    }

    public int Amount
    {
        get { return m_item.Amount; }
        set { m_item.Amount = value; }
    }

    public TintReward Data
    {
        get { return m_data; }
        set { m_data = value; }
    }

	public Color Tint { get { return m_tint; } }

    protected override void Start()
    { 
        if (!Application.isPlaying) {
            return;
        }

		if(m_name != null) {
            string name = RebornLocalization.Get("_COLOR");
            // Sibling index is zero-based, so the third child is labelled with number 3.
            int column = transform.GetSiblingIndex() + 1;
            m_name.text = string.Format("{0} {1}", name, column);
        }

		m_tint = m_item.Tint;
    }

	public void SetTintMono(Color tint, TintType bottleType = TintType.None)
	{
		SetTint (tint, tint, tint, bottleType);
	}
    public void SetTint(Color tint, Color gradient1, Color gradient2, TintType bottleType = TintType.None, bool showNumber = false)
    {
		// Alpha is forced to 1, so the stored tint and the stroke color are always opaque.
		tint.a = 1;

        // Any bottle type other than None counts as modified, which hides the stroke and shows the
        // initialized item instead.
        bool modified = !(bottleType == TintType.None);

        m_tint = tint;
        m_isModified = modified;
		if (m_brushStroke != null) m_brushStroke.enabled = !modified;

        if(!modified)
        {
			if (m_brushStroke != null) m_brushStroke.color = tint;
			m_item.gameObject.SetActive(false);
        }
		else
		{
			m_item.Initialize (false, 1, bottleType, tint, gradient1, gradient2, showNumber);  
		}

		m_item.gameObject.SetActive(modified);
		m_isHidden = false;

        // Showing the label undoes the hiding done by SetDisabled.
        if (m_name != null) m_name.enabled = true;
    }

    public void SetDisabled()
    {
        if (m_name != null) m_name.enabled = false;
        if (m_brushStroke != null) m_brushStroke.enabled = false;
        if (m_item != null) m_item.gameObject.SetActive(false);
		m_isHidden = true;
	}

    public void OnResetButton()
    {
        ResetSlot();
        // Selects this toggle after the reset.
        isOn = true;
    }

    public void ResetSlot()
    {
        // A hidden slot is skipped here, so resetting leaves the stroke and label disabled.
        // Passing no bottle type makes SetTint treat the stroke color as an unmodified tint.
        if (m_brushStroke != null && !m_isHidden) {
            SetTint(m_brushStroke.color, m_brushStroke.color, m_brushStroke.color);
        }

        CustomizationWindow window = GetComponentInParent<CustomizationWindow>();
        if (window != null)
        {
            window.OnResetSlot(this);
        }

        Amount = 0;
    }
}

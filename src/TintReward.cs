using System;
using UnityEngine;

public class TintReward : RewardSO
{
    /// <summary>
    /// Used to retrieve TintReward data form an Inventory key.
    /// </summary>
    [Serializable]
    public class InventoryItem
    {
        /// <summary>
        /// Inventory key, remaining uses and tint type, stored for one tint entry in the inventory.
        /// </summary>
        public string key;
        public int uses;
        public TintType tintType;

        public InventoryItem() { }

        public InventoryItem(InventoryItem _from)
        {
            key = _from.key;
            uses = _from.uses;
            tintType = _from.tintType;
        }
    }

    /// <summary>
    /// Color used in the Tint prefabs.
    /// </summary>
    [SerializeField]
    [Header("Color for apply")]
    protected Color m_color;
    /// <summary>
    /// Gradient color used in the tint icon; first color.
    /// </summary>
    [SerializeField]
    [Header("Gradient for icon")]
    // Color for gradient sprites
    protected Color m_colorGradient1;
    /// <summary>
    /// Gradient color used in the tint icon; other color.
    /// </summary>
    [SerializeField]
    protected Color m_colorGradient2;
    /// <summary>
    /// Colors HSL to look for in any prefab sprite.
    /// Any match will be changed to the current color.
    /// </summary>
    // HSL for looking for colors to change.
    [HideInInspector]
    [SerializeField]
    protected float m_h;
    [SerializeField]
    [HideInInspector]
    protected float m_s;
    [HideInInspector]
    [SerializeField]
    protected float m_l;
    /// <summary>
    /// Tint type.
    /// </summary>
    [SerializeField]
    [Header("Type and uses")]
    protected TintType m_tintType;
    /// <summary>
    /// Base uses of the tint.
    /// </summary>
    [SerializeField]
    protected int m_uses;
    /// <summary>
    /// Used to show in the dress room (apply tints panel).
    /// </summary>
    [SerializeField]
    protected bool m_showInFTUE;

    /// <summary>
    /// We can set a Tint to appear in front of other tints.
    /// 0 is the background.
    /// </summary>
    public int m_sortingOrder = 0;

    public Color Color
    {
        get { return m_color; }
    }

    public Color ColorGradient1
    {
        get { return m_colorGradient1; }
    }

    public Color ColorGradient2
    {
        get { return m_colorGradient2; }
    }
    public TintType TintType
    {
        get { return m_tintType; }
    }

    public int Uses
    {
        get { return m_uses; }
        // Writable, unlike the other properties. Because it changes the serialized field, an edit
        // can affect the shared asset.
        set { m_uses = value; }
    }
    /// <summary>
    /// Hue, saturation and lightness of the sprite colour that gets replaced by this tint. They are
    /// set in serialized data only and hidden from the inspector.
    /// </summary>
    public float H
    {
        get { return m_h; }
    }
    public float S
    {
        get { return m_s; }
    }
    public float L
    {
        get { return m_l; }
    }

    public bool ShowInFTUE
    {
        get { return m_showInFTUE; }
    }

    public override void ApplyReward(RewardCollection _reward, string _context, bool _isSavings = false)
    {
        // Adds _reward.quantity to the tint inventory. The tint's own Uses value is not passed
        // here.
        GameFSM.gameData.AddTintToInventory(this, _reward.quantity);
    }

    public override string CanApplyReward(RewardCollection _reward, bool _force = false)
    {
        // Tints can always be applied, so they never produce an error or need storing.
        return string.Empty;
    }

    public override AudioClip GetAudioClip()
    {
        return null;
    }

    public override string GetResourcesPath()
    {
        // The path is built from the tint type folder and the asset name, so renaming the asset or
        // changing its type changes where it loads from.
        return string.Format("TintsScriptable/{0}/{1}", m_tintType, this.name);
    }

    public override Sprite GetSprite()
    {
        return base.GetSprite();
    }
}

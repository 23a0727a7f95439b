/*
 * Gives MerchantRewardPreviewWindow its chest display, a render-texture image, a buy button,
 * rarity-chance info, item and level texts, a guarantee template and a callback for a bought
 * chest.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class MerchantRewardPreviewWindow
{
    public RarityChancesInfo[] rarityChancesInfo;
    /// <summary>
    /// Marked Serializable so that Unity can store the rarityChancesInfo array above as data; each
    /// entry pairs a Sprite with an info key.
    /// </summary>
    [Serializable] public class RarityChancesInfo { public Sprite icon; public string infoKey; }
    public RebornText chestNameKey;
    public Sprite TESTSPRITE;
    public GFFMultiResourceButton buyButton;
    public GameObject chestInstance;
    public Text chestItemsValue;
    public Text chestLevelValue;
    public RenderTextureImage chestRenderTexture;
    public MerchantRewardGenerator chestRewardGenerator;
    /// <summary>
    /// Has no initializer, so the list is null until some code assigns it.
    /// </summary>
    public List<GameObject> garbage;
    public GuaranteeItemsInModule guaranteeItemsTemplate;
    /// <summary>
    /// A System.Action field that holds null until a callback is stored.
    /// </summary>
    public System.Action onChestBoughtCallback;
    public Image rarityChancesImage;
    public RebornText rarityChancesText;
    /// <summary>
    /// These are instance fields despite their constant-style names, so each window can hold its
    /// own value.
    /// </summary>
    public string BUY_WITH_HARD_COINS_MESSAGE;
    public string RENDER_TO_TEXTURE_CONFIG;
}

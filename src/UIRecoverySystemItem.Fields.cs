/*
 * Holds one recovery row's texts and images for level, fame, prestige, power, date, changes and
 * errors, its send and edit buttons, and its confirmation, data and edit popups.
 */
using UnityEngine;
using UnityEngine.UI;

public partial class UIRecoverySystemItem : MonoBehaviour
{
    public Text levelText;
    public Text fameText;
    public Text prestigeText;
    public Text powerText;
    public Text dateText;
    public Image prestigeImage;
    public Image changesImage;
    public Image errorImage;
    public Button sendButton;
    public Button editButton;
    public GameObject sentObj;

    public GameObject confirmationPopup;
    public Text confirmationText;
    public Button confirmationButton;
    public GameObject dataPopup;
    public Text dataPopupText;
    public GameObject editPopup;

    /// <summary>
    /// How much taller the row grows when expanded.
    /// </summary>
    public float expansionFactor = 2f;

    LayoutElement layoutElement;
    float preferredHeight;
    OnlineMessageRecoveryData data;
    /// <summary>
    /// This field is static and internal, so one value is shared by every row and is seen only
    /// inside this assembly.
    /// </summary>
    internal static GameData gameDataTest;
}

/*
 * Drives one orb slot in the clan chat donation panel, showing an orb's sprite and a count in one
 * of two modes chosen by isDonate. In donate mode, Initialize reads the player's stock for the
 * color and size from OrbManager, and a click raises OnAddedOrbs. Otherwise the slot shows the
 * quantity already in the field, and a click raises OnRemoveOrbs. Initialize, Expired, DeActivate
 * and Activate set the error flags that OnButtonClicked checks first, so a blocked click shows a
 * localized error instead of raising an event.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

using OrbSize = OrbManager.OrbSize;
using OrbColor = OrbManager.OrbColor;
public class ClanChatOrbsTemplate : MonoBehaviour
{
    public delegate void OnAddedOrbsToDonate(OrbColor _type, OrbSize _size);
    public event OnAddedOrbsToDonate OnAddedOrbs;
    public delegate void OnRemoveOrbsToDonate(OrbColor _type, OrbSize _size);
    public event OnRemoveOrbsToDonate OnRemoveOrbs;

    [SerializeField]
    private RebornButton button;
    [SerializeField]
    private GameObject empty;
    [SerializeField]
    private GameObject full;
    [SerializeField]
    private Text value;
    [SerializeField]
    private List<Image> imagesToDecolorWhenIs0;
    [SerializeField]
    private Image orbImage;
    [SerializeField]
    private Material disabled;

    public OrbColor type = OrbColor.NONE;
    public OrbSize size = OrbSize.NONE;
    public int quantity = 0;
    public bool isFull = false;
    [SerializeField]
    private bool isDonate = false;

    private bool showErrorNoDonations = false;
    private bool showErrorMaxReach = false;
    private bool showError0Quantity = false;

    private string ERROR_ORB_NOT_ENOUGH = "ERROR_MSG_NO_ORBS";
    private string REACH_MAX_DONATIONS = "ERROR_MSG_MAX_DONATIONS_REACHED";
    private string NO_ORBS_DONATED_TO_REMOVE = "ERROR_MSG_NO_ORBS_DONATED_TO_REMOVE";


    public void OnEnable()
    {
        button.OnClickEvent += OnButtonClicked;
    }

    public void OnDisable()
    {
        button.OnClickEvent -= OnButtonClicked;
    }

    public void Initialize(OrbColor _type, OrbSize _size)
    {
        type = _type;
        size = _size;

        // With either value NONE the sprite is left as it was.
        if (type != OrbColor.NONE && size != OrbSize.NONE)
            orbImage.sprite = OrbManager.Instance.GetSprite(_type, _size);
        empty.SetActive(false);
        full.SetActive(true);

        if (isDonate)
        {
            quantity = OrbManager.Instance.GetOrbQuantity(OrbManager.GetKey(_type, _size));
            // Example: a stock of 0 calls DeActivate(true, false), so the slot greys out and a
            // click shows the not-enough-orbs message.
            if (quantity == 0)
                DeActivate(true, false);
            else
                Activate();
            value.text = string.Format("x{0}", quantity.ToString());
            return;
        }

        // Clears any disabled material a previous DeActivate applied, since this mode never calls
        // Activate.
        for (int i = 0; i < imagesToDecolorWhenIs0.Count; i++)
            imagesToDecolorWhenIs0[i].material = null;

        // In this mode quantity is not loaded here, so it must be set on the field before
        // Initialize is called.
        if (quantity == 0)
        {
            Expired();
        }
        else
        {
            isFull = true;
            showErrorNoDonations = false;
            value.text = string.Format("x{0}", quantity.ToString());
        }
    }

    /// <summary>
    /// Clearing type and size and raising showErrorNoDonations makes later clicks show the
    /// nothing-to-remove error instead of raising OnRemoveOrbs.
    /// </summary>
    public void Expired()
    {
        isFull = false;
        showErrorNoDonations = true;
        type = OrbColor.NONE;
        size = OrbSize.NONE;
        quantity = 0;
        empty.SetActive(true);
        full.SetActive(false);
    }

    /// <summary>
    /// Only swaps the listed images to the disabled material and records which error a click should
    /// show; the slot stays visible and clickable.
    /// </summary>
    public void DeActivate(bool _0capacityError, bool _maxDonationsError)
    {
        showErrorMaxReach = _maxDonationsError;
        showError0Quantity = _0capacityError;
        for (int i = 0; i < imagesToDecolorWhenIs0.Count; i++)
            imagesToDecolorWhenIs0[i].material = disabled;
    }

    public void Activate()
    {
        // A slot with zero quantity cannot be re-enabled; it falls back to the zero-quantity error
        // state.
        if (quantity == 0)
        {
            DeActivate(true, false);
            return;
        }
        showErrorMaxReach = false;
        showError0Quantity = false;
        for (int i = 0; i < imagesToDecolorWhenIs0.Count; i++)
            imagesToDecolorWhenIs0[i].material = null;
    }

    private void OnButtonClicked(GameObject _source)
    {
        if (isDonate)
        {
            // The max-donations check comes first, so when both flags are set that message wins.
            if (showErrorMaxReach == true)
            {
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(REACH_MAX_DONATIONS), true);
                return;
            }
            if (showError0Quantity == true)
            {
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(ERROR_ORB_NOT_ENOUGH), true);
                return;
            }
            
            if (OnAddedOrbs != null)
                OnAddedOrbs(type, size);
        }
        else
        {
            if (showErrorNoDonations == true)
            {
                ErrorMessageManager.Instance.ShowError(RebornLocalization.Get(NO_ORBS_DONATED_TO_REMOVE), true);
                return;
            }

            if (OnRemoveOrbs != null)
                OnRemoveOrbs(type, size);
        }
    }
}

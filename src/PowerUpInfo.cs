using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// holds the info of a single power up that need to be holded in the ui
/// </summary>
public partial class PowerUpInfo : MonoBehaviour
{
    public Image background;
    public Material blackAndWhiteMaterial;
    public System.Action<CombatPowerUpManager.PowerUpDefinition> buyCallback;
    public GFFBuyHardButton buyHardButton;
    public Text errorMsg;
    public RebornButton freeButton;
    public Image icon;
    public bool isBought;
    public bool isFree;
    public CombatPowerUpManager.PowerUpDefinition powerUpDefinition;
    public CombatPowerUpManager powerUpManager;
    public GFFResourcesCollection price;
    public int roundIndex;
    public Image statIcon;
    public Text titleWithValueLabel;

    /// <summary>
    /// Initializes power up info.
    /// </summary>
    /// <param name="_roundIndex">The round index.</param>
    /// <param name="_manager">The power up manager.</param>
    /// <param name="_powerUpDefinition">The power up definition.</param>
    /// <param name="_buyCallback"></param>
    public void Initialize(int _roundIndex, CombatPowerUpManager _manager, CombatPowerUpManager.PowerUpDefinition _powerUpDefinition,
        System.Action<CombatPowerUpManager.PowerUpDefinition> _buyCallback)
    {
        background.color = _powerUpDefinition.backgroundColor;
        powerUpManager = _manager;
        roundIndex = _roundIndex;
        powerUpDefinition = _powerUpDefinition;
        buyCallback = _buyCallback;

        //Value of stat- stat icon-title
        string statValString = _powerUpDefinition.GetFormattedValue();

        // The format string only wraps the value. Extra text would go here.
        string title = string.Format("{0}", statValString);

        titleWithValueLabel.text = title;
        icon.sprite = _powerUpDefinition.sprite;
        statIcon.sprite = _powerUpDefinition.statIcon;

        GeneralTitleAndDescriptionTooltipButton tooltip = background.GetComponent<GeneralTitleAndDescriptionTooltipButton>();
        tooltip.titleKey = _powerUpDefinition.titleKey;
        // The description field receives an already localized string, not a key.
        tooltip.descriptionKey = _powerUpDefinition.GetLocalizedDescription();

        ConfigureBuyButtons();
    }

    /// <summary>
    /// Refresh info
    /// </summary>
    public void Refresh()
    {
        ConfigureBuyButtons();
    }

    /// <summary>
    /// Sets as bought.
    /// </summary>
    private void SetAsBought()
    {
        buyHardButton.gameObject.SetActive(false);
        isBought = true;

        // The greyed look marks both bought and blocked offers.
        icon.material = blackAndWhiteMaterial;
        background.material = blackAndWhiteMaterial;

        freeButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Configure power up buy button
    /// </summary>
    private void ConfigureBuyButtons()
    {
        //already bought
        if (isBought)
        {
            // Once bought or blocked, the offer stays locked for the life of this object; Refresh
            // does nothing more.
            return;
        }

        string errorKey = null;

        //check if the power up can be applied
        bool canApply = powerUpManager.CanApplyPowerUp(powerUpDefinition, out errorKey);

        if(canApply)
        {
            errorMsg.gameObject.SetActive(false);

            // The free flag is kept so BuyCallback can report a price of zero.
            isFree = powerUpManager.IsPowerUpFree(roundIndex, powerUpDefinition.powerUpType);

            //the power up is free
            if (isFree)
            {
                // Removing before adding keeps repeated Refresh calls from stacking handlers,
                // which would fire the purchase several times.
                freeButton.OnClickEvent -= FreeButton_OnClickEvent;
                freeButton.OnClickEvent += FreeButton_OnClickEvent;
                freeButton.gameObject.SetActive(true);
                buyHardButton.gameObject.SetActive(false);
                return;
            }
            freeButton.gameObject.SetActive(false);
            buyHardButton.gameObject.SetActive(true);

            // The price is saved here for the analytics and currency reports sent after purchase.
            price = powerUpManager.GetPowerUpPrice(roundIndex, powerUpDefinition.powerUpType);

            //initialize button price
            buyHardButton.Initialize(string.Empty, string.Empty, BuyCallback, price.quantity);
        }
        else
        {
            // A blocked offer reuses the bought state to hide both buttons, then shows the reason
            // instead.
            SetAsBought();

            errorMsg.gameObject.SetActive(true);
            errorMsg.text = RebornLocalization.Get(errorKey);
            errorMsg.ArabicFix();
        }
    }

    /// <summary>
    /// Free button clicked
    /// </summary>
    /// <param name="_source"></param>
    private void FreeButton_OnClickEvent(GameObject _source)
    {
        BuyCallback(true);
    }

    /// <summary>
    /// callback for when buy button is pressed
    /// </summary>
    private void BuyCallback(bool _buy)
    {
        // A false value means the purchase was declined, so nothing is granted or tracked.
        if (!_buy)
            return;

        //invoke this callback with this info - the buyied index in the powerups holder
        buyCallback.Invoke(powerUpDefinition);

        // Locked immediately after the grant so a second click cannot apply it again.
        SetAsBought();

        if (isFree)
        {
            // A free use is logged with a cost of 0 and no currency deduction.
            EventTracker.Instance.PowerUpUsed(CombatManager.Instance.MatchSnapshot, powerUpDefinition, 0, CombatManager.Instance.RoundIndex);
        }
        else
        {
            EventTracker.Instance.PowerUpUsed(CombatManager.Instance.MatchSnapshot, powerUpDefinition, price.quantity, CombatManager.Instance.RoundIndex);
            EventTracker.Instance.RemoveResource(ResourceTypes.HARD_COIN, price.quantity, EventTracker.ResourcesEventsTypes.Combat,
                powerUpDefinition.titleKey);
        }
    }
}

/*
 * Shows a window of power-up cards for one combat round. Open clones a hidden template card once
 * for each definition the manager returns, sets each clone up with the round and a purchase
 * callback, and starts a staggered slide-and-fade entrance. A purchase applies the power-up
 * through the manager, refreshes every card, raises OnPowerUpPurchase and reveals the combat
 * button and swords; a click on that button raises OnCombatButtonClicked. Close destroys the
 * clones and unsubscribes the button handler, so each Open should be followed by a Close.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class SelectPowerUpWindow : MonoBehaviour
{
    public AudioClip animationEndSound;

    /// <summary>
    /// Filled by Open with one clone per power-up and emptied again by Close.
    /// </summary>
    public List<PowerUpInfo> powerUpInfoCopies = new List<PowerUpInfo>();
    public PowerUpInfo powerUpInfoTemplate;
    public CombatPowerUpManager.PowerUpDefinition[] powerUps;
    public CombatPowerUpManager powerUpsManager;
    public int roundIndex;
    public GameObject swords;
    public RebornButton toCombatButton;

    public event Action<CombatPowerUpManager.PowerUpDefinition> OnPowerUpPurchase;
    public event Action OnCombatButtonClicked;


    private void Awake ()
    {
        // The window stays hidden until Open is called.
        gameObject.SetActive (false);
    }

    public void Open (CombatPowerUpManager _combatPowerUpsManager, int _roundIndex)
    {
        gameObject.SetActive (true);

        roundIndex = _roundIndex;
        powerUpsManager = _combatPowerUpsManager;
        powerUps = _combatPowerUpsManager.GetPowerUps ();

        // Close removes this subscription; calling Open twice without a Close would subscribe
        // twice and raise OnCombatButtonClicked twice per click.
        toCombatButton.OnClickEvent += ToCombatButton_OnClickEvent;

        // Clones copy the template's active state, so the template is active only while cloning
        // and is hidden again afterwards.
        powerUpInfoTemplate.gameObject.SetActive (true);

        for (int i = 0; i < powerUps.Length; i++)
        {
            PowerUpInfo powerUpCopy = Instantiate (powerUpInfoTemplate);
            powerUpCopy.transform.SetParent (powerUpInfoTemplate.transform.parent, false);

            CombatPowerUpManager.PowerUpDefinition currentPowerUp = powerUps[i];

            powerUpCopy.Initialize (_roundIndex, powerUpsManager, currentPowerUp, BuyPowerupCallback);

            CanvasGroup powerUpCopyCanvasGroup = powerUpCopy.GetComponent<CanvasGroup> ();
            // Alpha 0 keeps the card invisible until its fade tween runs.
            powerUpCopyCanvasGroup.alpha = 0.0f;

            powerUpInfoCopies.Add (powerUpCopy);
        }

        powerUpInfoTemplate.gameObject.SetActive (false);

        // The combat button and swords stay hidden until a power-up is bought.
        ToggleCombatButton (false);

        StartCoroutine (PowerUpAppearAnimation ());
    }

    public void Close ()
    {
        for (int i = 0; i < powerUpInfoCopies.Count; i++)
            Destroy (powerUpInfoCopies[i].gameObject);

        powerUpInfoCopies.Clear ();

        toCombatButton.OnClickEvent -= ToCombatButton_OnClickEvent;

        gameObject.SetActive (false);
    }

    private IEnumerator PowerUpAppearAnimation ()
    {
        // The tweens start only after the new cards have existed for one frame.
        yield return new WaitForEndOfFrame ();

        for (int i = 0; i < powerUpInfoCopies.Count; i++)
        {
            powerUpInfoCopies[i].gameObject.SetActive (true);

            // From() makes each card rise from 200 units below its current local Y. Card i starts
            // after i times 0.15 seconds, so the third card (i = 2) starts at 0.3 seconds, and its
            // sound plays when its move ends.
            powerUpInfoCopies[i].GetComponent<RectTransform> ().DOLocalMoveY (-200.0f, 0.35f, false).From ().SetEase (Ease.InCubic).SetDelay (i * 0.15f).OnComplete (() => SoundManager.Instance.Play2DSound (animationEndSound, SoundManager.SoundMangerAudiomixers.SelectPowerUp));

            CanvasGroup canvasGroup = powerUpInfoCopies[i].GetComponent<CanvasGroup> ();
            // Each fade starts 0.3 seconds after its card's move begins, so card 0 fades in from
            // 0.3 to 0.6 seconds.
            canvasGroup.DOFade (1.0f, 0.3f).SetDelay (0.3f + i * 0.15f);
        }

        yield break;
    }

    private void BuyPowerupCallback (CombatPowerUpManager.PowerUpDefinition _powerUp)
    {
        // On Powerup Click
        powerUpsManager.ApplyPowerUp (roundIndex, _powerUp);

        // Every card is refreshed after the purchase, not only the one that was bought.
        for (int i = 0; i < powerUpInfoCopies.Count; i++)
            powerUpInfoCopies[i].Refresh ();

        if (OnPowerUpPurchase != null)
            OnPowerUpPurchase.Invoke (_powerUp);

        ToggleCombatButton (true);
    }

    private void ToggleCombatButton (bool _toggle)
    {
        toCombatButton.gameObject.SetActive (_toggle);
        swords.gameObject.SetActive(_toggle);
    }

    private void ToCombatButton_OnClickEvent (GameObject _source)
    {
        if (OnCombatButtonClicked != null)
            OnCombatButtonClicked.Invoke ();
    }

    private void OpenShopButton_OnClickEvent (GameObject _source)
    {
        // Opens the shop in regular mode and passes this window's name as the source.
        ShopManager.Instance.OpenShopWindows (ShopOpenModes.REGULAR, "SelectPowerUpWindow", null, null);
    }
}

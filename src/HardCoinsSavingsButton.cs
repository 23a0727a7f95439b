/*
 * Shows the player's hard-coin savings and animates increases. It listens to
 * HardCoinsSavingsController from Awake until OnDestroy. Each change updates the text and
 * visibility; a rise outside scene transitions also pulses the button and floats a fading "+N"
 * label that is then reset.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class HardCoinsSavingsButton : MonoBehaviour
{
#region Methods

#region UNITY_EVENTS
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void Awake()
    {
        // Reparented so that deactivating or scaling the button leaves the floating label
        // unaffected.
        labelInfo.transform.parent = transform.parent;

        // Subscribed in Awake, not OnEnable, so updates still arrive while the object is inactive
        // and can reactivate it.
        HardCoinsSavingsController.onDataRecivedFromDelta += OnDataReceivedFromDelta;
        HardCoinsSavingsController.OnSavingsChangeValue += UpdateSavings;

        originalLabelPosition = labelInfo.transform.position;
        originalLabelColor = labelInfo.color;

        TryToEnableButton();
    }

    public void OnEnable()
    {
        // Reads savings directly on enable, without animating.
        currentQuantity = HardCoinsSavingsController.Instance.GetSavings();
        quantity.text = currentQuantity.ToString();
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    void OnDestroy()
    {
        HardCoinsSavingsController.onDataRecivedFromDelta -= OnDataReceivedFromDelta;
        HardCoinsSavingsController.OnSavingsChangeValue -= UpdateSavings;
    }
#endregion

#region SAVING_LOGIC
    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void UpdateSavings(int _quantity)
    {
        int oldQuantity = currentQuantity;
        // Computed before overwriting: 100 then 120 gives "+20".
        int added = _quantity - currentQuantity;
        currentQuantity = _quantity;
        TryToEnableButton();

        quantity.text = _quantity.ToString();
        ResetLabel();

        // Drops, repeats and scene-transition changes update silently.
        if (currentQuantity > oldQuantity && !SceneLoader.ScemeTransitionRunning)
        {
            Vector3 scaleAux = transform.localScale;
            // Completing a running pulse restores its scale first, so the new pulse starts from
            // the base scale rather than an enlarged one.
            if (tweener != null)
            {
                tweener.Complete();
                scaleAux = transform.localScale;
            }
            // Scales up to 1.2 times and back over two 0.15 s yoyo loops, then sets the saved
            // scale exactly.
            tweener = transform
                .DOScale(transform.localScale * 1.2f, 0.15f)
                .SetLoops(2, LoopType.Yoyo)
                .OnComplete(() =>
                {
                    transform.localScale = scaleAux;
                });

            // Completing the old fade runs its reset before the new label shows.
            if (labelMoveTweener != null)
            {
                labelMoveTweener.Complete();
            }

            if (labelAlphaTweener != null)
            {
                labelAlphaTweener.Complete();
            }

            labelInfo.text = "+" + added;
            labelInfo.gameObject.SetActive(true);

            float delay = 0.5f;
            // Moves 0.2 units down over 0.5 s, then fades over 0.5 s after that delay.
            labelMoveTweener = labelInfo.transform.DOMove(Vector3.down * 0.2f, delay).SetRelative().SetEase(Ease.OutQuint);

            labelAlphaTweener = labelInfo
                .DOFade(0, 0.5f)
                .SetEase(Ease.OutCubic)
                .SetDelay(delay)
                .OnComplete(() =>
                {
                    // Unity's null check skips the reset if this component was destroyed before
                    // the fade ended.
                    if (this == null) return;

                    ResetLabel();
                });
        }
    }
#endregion

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnDataReceivedFromDelta(bool _active)
    {
        TryToEnableButton();
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public void TryToEnableButton()
    {
        if (CityManager.Instance != null && CityHud.Instance != null)
        {
            // These states leave visibility unchanged.
            if (CityManager.Instance.Fsm.GetCurrentState() == CityManager.Instance.minigameState
                || CityHud.Instance.gladiatorPresentationWindow.IsOpened)
            {
                return;
            }
        }

        bool deltaActive = HardCoinsSavingsController.Instance.activatedFromDelta;

        // Uses saved game data, not currentQuantity.
        gameObject.SetActive(GameFSM.gameData.hardCoinsSavings > 0 && deltaActive);
    }

    [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void ResetLabel()
    {
        labelInfo.gameObject.SetActive(false);
        labelInfo.transform.position = originalLabelPosition;
        labelInfo.color = originalLabelColor;
    }
    #endregion
}

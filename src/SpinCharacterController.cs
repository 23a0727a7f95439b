/*
 * Drives a character that reacts to the spin minigame's static events with animator triggers and
 * timed, localized speech bubbles. Init must run before any event or advice call, since it creates
 * the dialog manager and fetches the Animator the handlers use. GenerateAdvice replaces any open
 * bubble, fills it from a localization key and schedules ClearDialog after autoCloseTime; a left
 * click also clears it. ClickAwningButton plays a sound and raises OnButtonPressed.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.CompilerServices;

public partial class SpinCharacterController : MonoBehaviour
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnEnable()
    {
        SpinMinigameFsm.OnSpinStartRunning += SpinMinigameFsm_OnSpinStartRunning;
        SpinMinigameFsm.OnRewardCollected += SpinMinigameFsm_OnRewardCollected;
        SpinMinigameFsm.OnDeadCollected += SpinMinigameFsm_OnDeadCollected;
        SpinMinigameFsm.OnNewRoundGenerated += SpinMinigameFsm_OnNewRoundGenerated;
        SpinMinigameFsm.OnGeneratingRound += SpinMinigameFsm_OnGeneratingRound;
        SpinMinigameFsm.OnMiniGameFinished += SpinMinigameFsm_OnMiniGameFinished;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void OnDisable()
    {
        SpinMinigameFsm.OnSpinStartRunning -= SpinMinigameFsm_OnSpinStartRunning;
        SpinMinigameFsm.OnRewardCollected -= SpinMinigameFsm_OnRewardCollected;
        SpinMinigameFsm.OnDeadCollected -= SpinMinigameFsm_OnDeadCollected;
        SpinMinigameFsm.OnNewRoundGenerated -= SpinMinigameFsm_OnNewRoundGenerated;
        SpinMinigameFsm.OnGeneratingRound -= SpinMinigameFsm_OnGeneratingRound;
        SpinMinigameFsm.OnMiniGameFinished -= SpinMinigameFsm_OnMiniGameFinished;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    void Update()
    {
        // Any left mouse press closes the current bubble early, including the intro shown by Init.
        if (Input.GetMouseButtonDown(0))
        {
            ClearDialog();
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SpinMinigameFsm_OnMiniGameFinished()
    {
        GenerateAdvice(SpinCharaceterAdvice.END_MINIGAME);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SpinMinigameFsm_OnGeneratingRound()
    {
        CharacterAnimator.SetTrigger("PressButton");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SpinMinigameFsm_OnNewRoundGenerated(int round)
    {
        // Round 0 shows no advice here; from round 1 onward the spin-again text appears.
        if (round > 0)
        {
            GenerateAdvice(SpinCharaceterAdvice.SPIN_AGAIN);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SpinMinigameFsm_OnRewardCollected(SpinPiece obj)
    {
        CharacterAnimator.SetTrigger("Win");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SpinMinigameFsm_OnSpinStartRunning()
    {
        ClearDialog();
        CharacterAnimator.SetTrigger("SpinRunning");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private void SpinMinigameFsm_OnDeadCollected()
    {
        // TRY_AGAIN sets no Talk trigger, so Lose is the only animator trigger fired for a loss.
        GenerateAdvice(SpinCharaceterAdvice.TRY_AGAIN);
        CharacterAnimator.SetTrigger("Lose");
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Init()
    {
        dialogManager = new DialogManager();
        CharacterAnimator = this.GetComponent<Animator>();
        // The character is enabled before the intro advice, since GenerateAdvice shows nothing
        // while isEnable is false.
        ActiveCharacter(true);
        CharacterAnimator.SetTrigger("Idle");
        this.GenerateAdvice(SpinCharaceterAdvice.START_PLAY);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void GenerateAdvice(SpinCharaceterAdvice _id)
    {
        
        Text _text;

        // A new advice always removes the previous bubble, even when the character is disabled and
        // nothing new is shown.
        ClearDialog();

        if (isEnable)
        {
            currentDialog = dialogManager.ShowDialog(dialogPivot, dialogPrefab, 0f, true, Dialog.DialogPosition.UPPER_LEFT);
            _text = currentDialog.backgroundParent.GetComponent<CombatDialogContainer>().text;

            // START_PLAY, SWIPE_TUTO and END_MINIGAME also set the Talk trigger; TRY_AGAIN and
            // SPIN_AGAIN only change the text. An unmatched id leaves the prefab's own text but
            // still closes the bubble on schedule.
            switch (_id)
            {
                case SpinCharaceterAdvice.START_PLAY:
                    CharacterAnimator.SetTrigger("Talk");
                    _text.text = RebornLocalization.Get("SPIN_TUTORIAL_INTRO");
                    _text.ArabicFix();
                    break;
                case SpinCharaceterAdvice.TRY_AGAIN:
                    _text.text = RebornLocalization.Get("SPIN_TUTORIAL_TRY_AGAIN");
                    _text.ArabicFix();
                    break;
                case SpinCharaceterAdvice.SPIN_AGAIN:
                    _text.text = RebornLocalization.Get("SPIN_TUTORIAL_NEXT_SPIN");
                    _text.ArabicFix();
                    break;
                case SpinCharaceterAdvice.SWIPE_TUTO:
                    CharacterAnimator.SetTrigger("Talk");
                    _text.text = RebornLocalization.Get("SPIN_TUTORIAL_SWIPE"); ;
                    _text.ArabicFix();
                    break;
                case SpinCharaceterAdvice.END_MINIGAME:
                    CharacterAnimator.SetTrigger("Talk");
                    _text.text = RebornLocalization.Get("SPIN_END_COLLECT_PRIZES");
                    _text.ArabicFix();
                    break;
                default:
                    break;
            }

            // Invoke looks the method up by its name string, so renaming ClearDialog stops the
            // bubble from closing on its own.
            base.Invoke("ClearDialog", autoCloseTime);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ClearDialog()
    {
        if (currentDialog != null)
        {
            Destroy(currentDialog.gameObject);
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ActiveCharacter(bool _active)
    {
        // This only gates bubble creation in GenerateAdvice; animator triggers from the event
        // handlers still fire while disabled.
        isEnable = _active;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ClickAwningButton() {
        if (buttonClip != null) {
            SoundManager.Instance.Play2DSound(buttonClip);
        }
        // The null check lets the click work when nothing has subscribed.
        if (OnButtonPressed != null) {
            OnButtonPressed();
        }
    }
}

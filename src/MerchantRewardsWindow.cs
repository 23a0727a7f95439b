/*
 * Runs a chest-opening reward sequence above the city HUD. Open hides HUD layers and loads the
 * chest through chestLoaderHelper, and its callback hooks the chest's open and shake events once
 * the controller exists. Each click on the click area, or held Space, goes through
 * HandleBackgroundClicked. The first click opens the chest; later clicks finish a playing reward
 * animation, shake the chest to reveal the next reward, or, once none remain, fade the chest and
 * show all rewards together. When the nested rewards window closes, this window closes too,
 * restoring HUD alpha and canvases.
 */
using UnityEngine;
using System.Collections;
using System;
using DG.Tweening;

public partial class MerchantRewardsWindow : GFFWindow
{
    /// <summary>
    /// Minimum seconds between a forced animation finish and the next handled click; at -1, any
    /// elapsed time of zero or more passes the check.
    /// </summary>
    private static double MIN_TIME_BETWEEN_INTERRUPTION = -1d;

    protected override void Awake()
    {
        base.Awake();

        // Background clicks must drive the chest instead of closing the window.
        closeIfBackgroundIsClicked = false;

        // Created once and kept hidden until rewards are shown; registering it lets
        // SetObjectsToCanvasFront move it to the front canvas in Open.
        chestRewardsWindowInstance = Instantiate(chestRewardsWindowPrefab);
        chestRewardsWindowInstance.transform.SetParent(rewardsWindowAnchor, false);
        chestRewardsWindowInstance.gameObject.SetActive(false);

        m_objectsForFrontCanvas.Add(chestRewardsWindowInstance.transform);
    }

    protected override void OnEnable()
    {
        base.OnEnable();

        areaToClickAndOpenChest.OnClickEvent += HandleBackgroundClicked;
        // Removed again in OnDisable; while subscribed, closing the rewards window closes this
        // window too.
        chestRewardsWindowInstance.OnClose += HandleOnClose;
    }

    protected override void OnDisable()
    {
        base.OnDisable();

        areaToClickAndOpenChest.OnClickEvent -= HandleBackgroundClicked;

        // The chest controller exists only after the loader callback has run, so unsubscribing
        // from it needs this guard.
        if (chestControllerInstance != null)
        {
            chestControllerInstance.OnChestOpened -= HandleOnChestOpened;
            chestControllerInstance.OnChestShake -= HandleOnChestShake;
        }

        if (chestRewardsWindowInstance != null)
        {
            chestRewardsWindowInstance.OnClose -= HandleOnClose;
        }
    }

    private void Update()
    {
        // GetKey is true on every frame the key is held, so the click handler runs twice per frame
        // while Space is down.
        if (Input.GetKey(KeyCode.Space))
        {
            HandleBackgroundClicked(null);
            HandleBackgroundClicked(null);
        }
    }

    public void Open(RewardsRegistry _rewardsRegistry, string _chestPath)
    {
        // Other windows, selection buttons and floating HUD layers are cleared before base.Open so
        // nothing overlaps the chest.
        GFFWindow.CloseAll(null);

        CityHud.Instance.buildingSelectedButtons.Close();
        CityHud.Instance.obstacleSelectedButtons.Close();
        CityHud.Instance.GetHudLayerGroup(ResourceHud.CanvasLayer.FLOATING_BACK).alpha = 0;
        CityHud.Instance.GetHudLayerGroup(ResourceHud.CanvasLayer.FLOATING_FRONT).alpha = 0;

        base.Open();

        rewardsRegistry = _rewardsRegistry;
        // The click area stays off until the chest has loaded, because HandleBackgroundClicked
        // dereferences chestControllerInstance.
        areaToClickAndOpenChest.gameObject.SetActive(false);
        chestLoaderHelper.renderTextureImageForChest.rawImg.Alpha(1f);
        ToggleQuantityText(false);
        chestRewardWindowIsOpen = false;
        CityHud.Instance.SetObjectsToCanvasFront(m_objectsForFrontCanvas.ToArray());

        // This callback runs once the chest has loaded; only then are clicks enabled and the
        // chest's events hooked.
        chestLoaderHelper.Initialize(delegate (ChestController _chestController)
        {
            chestControllerInstance = _chestController;

            chestControllerInstance.animationNotifier.gameObject.GetComponent<Animator>().enabled = true;
            areaToClickAndOpenChest.gameObject.SetActive(true);
            chestControllerInstance.OnChestOpened += HandleOnChestOpened;
            chestControllerInstance.OnChestShake += HandleOnChestShake;

            touchToOpenMsg.gameObject.SetActive(true);
            CanvasGroup touchToOpenMsgCanvasGroup = touchToOpenMsg.GetComponent<CanvasGroup>();
            // Pulses the prompt between full alpha and 0.4, one second each way, forever; the
            // tween is kept so DelayedEnableTouchToOpenMsg can restart it.
            touchToopenMsgFadeTween = touchToOpenMsgCanvasGroup.DOFade(0.4f, 1f).SetLoops(-1, LoopType.Yoyo);

            ToggleQuantityText(true);
            SetQuantityText(rewardsRegistry.GetTotalNumberOfRewards(false), false);
        }, _chestPath);
    }

    public override void Close(bool _withAnimation = true)
    {
        base.Close(_withAnimation);

        // Undoes the HUD alpha and canvas changes made in Open.
        CityHud.Instance.GetHudLayerGroup(ResourceHud.CanvasLayer.FLOATING_BACK).alpha = 1;
        CityHud.Instance.GetHudLayerGroup(ResourceHud.CanvasLayer.FLOATING_FRONT).alpha = 1;

        CityHud.Instance.ReturnObjectsToOriginalCanvas(m_objectsForFrontCanvas.ToArray());
        Destroy(chestControllerInstance.gameObject);
        chestRewardsWindowInstance.Close();

        chestLoaderHelper.Close();
    }

    private void HandleBackgroundClicked(GameObject _sender)
    {
        // While the chest is closed, a click starts opening it unless it is already opening;
        // clicks are then ignored until it is open.
        if (!chestControllerInstance.IsAlreadyOpen)
        {
            if (!chestControllerInstance.IsOpening)
            {
                chestControllerInstance.Open();
                touchToOpenMsg.gameObject.SetActive(false);
            }

            return;
        }
        else if (chestControllerInstance.IsAlreadyOpen && !chestControllerInstance.IsOpening)
        {
            if (SecondsSinceLastInterruption() >= MIN_TIME_BETWEEN_INTERRUPTION)
            {
                bool isAnimationStillPlaying = chestRewardsWindowInstance.IsAnimationStillPlaying();
                bool complementaryAnimationIsSpecial = chestRewardsWindowInstance.PlayingAnimationIsSpecial();

                // A special animation cannot be skipped, so the click is ignored.
                if (isAnimationStillPlaying && complementaryAnimationIsSpecial)
                {
                    return;
                }

                if (isAnimationStillPlaying)
                {
                    chestRewardsWindowInstance.FinishCurrentAnimation();
                    // The timestamp feeds SecondsSinceLastInterruption, which spaces out
                    // consecutive skips.
                    openRewardAnimationInterruptedDate = DateTime.UtcNow;
                }
                else if (!isAnimationStillPlaying && !waitingShake)
                {
                    // Once the final all-rewards view is showing, clicks do nothing.
                    if (chestRewardWindowIsOpen) return;

                    int remainingRewards = chestRewardsWindowInstance.GetRewardsLeftToOpen(false);
                    touchToOpenMsg.gameObject.SetActive(false);

                    // With no rewards left, the one-by-one view is cleared and clicks are
                    // disabled. The chest image then fades over 0.35 s after a 0.3 s delay, and
                    // all rewards are shown together.
                    if (remainingRewards <= 0)
                    {
                        chestRewardsWindowInstance.ClearAllRewards();
                        areaToClickAndOpenChest.gameObject.SetActive(false);
                        ToggleQuantityText(false);

                        if (enableTouchToOpenMsgCoroutine != null)
                        {
                            StopCoroutine(enableTouchToOpenMsgCoroutine);
                        }

                        chestLoaderHelper.renderTextureImageForChest.rawImg.DOFade(0f, 0.35f).SetDelay(0.3f).OnComplete(() =>
                        {
                            chestRewardsWindowInstance.OpenAndShowAll(rewardsRegistry, GetType().ToString(), 0.4f, true);
                        });
                        chestRewardWindowIsOpen = true;
                    }
                    else
                    {
                        // With rewards left, the shown reward is hidden and the chest shakes;
                        // HandleOnChestShake reveals the next reward when the chest raises its
                        // shake event.
                        chestRewardsWindowInstance.HideLastReward();
                        chestControllerInstance.Shake();
                        waitingShake = true;
                    }
                }
                else if (isAnimationStillPlaying || waitingShake)
                {
                    // Here waitingShake is always true. The first click during a shake speeds it
                    // up to 10 and sets skipNextReward; a second click reveals the next reward at
                    // once.
                    if (!isAnimationStillPlaying && waitingShake)
                    {
                        if (skipNextReward)
                        {
                            HandleOnChestShake(chestControllerInstance);
                        }
                        else
                        {
                            chestControllerInstance.Animator.SetFloat("ShakeSpeed", 10);
                            skipNextReward = true;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Raised when the chest finishes opening; it starts the one-by-one reveal and schedules the
    /// prompt to reappear.
    /// </summary>
    private void HandleOnChestOpened(ChestController _chest)
    {
        if (enableTouchToOpenMsgCoroutine != null)
        {
            StopCoroutine(enableTouchToOpenMsgCoroutine);
        }

        chestRewardsWindowInstance.OpenOneByOne(rewardsRegistry, GetType().ToString());
        SetQuantityText(chestRewardsWindowInstance.GetRewardsLeftToOpen(true), true);
        // The delay is the prefab's appear and move times plus half a second, e.g. 0.2 + 0.3 + 0.5
        // = 1.0 s.
        float animationTime = chestRewardsWindowPrefab.quickAppearTime + chestRewardsWindowPrefab.oneByOneMoveTime + 0.5f;
        enableTouchToOpenMsgCoroutine = StartCoroutine(DelayedEnableTouchToOpenMsg(animationTime));
    }

    private void HandleOnChestShake(ChestController _chest)
    {
        // Clears the pending shake and restores normal shake speed, even when a double click
        // triggered the reveal early.
        waitingShake = false;
        chestControllerInstance.Animator.SetFloat("ShakeSpeed", 1);
        if (enableTouchToOpenMsgCoroutine != null)
        {
            StopCoroutine(enableTouchToOpenMsgCoroutine);
        }
        // With no rewards left, nothing is revealed and no prompt is scheduled.
        int remainingRewards = chestRewardsWindowInstance.GetRewardsLeftToOpen(false);
        if (remainingRewards > 0)
        {
            remainingRewards = chestRewardsWindowInstance.ShowNextReward();
            float animationTime = chestRewardsWindowPrefab.quickAppearTime + chestRewardsWindowPrefab.oneByOneMoveTime + 0.5f;
            enableTouchToOpenMsgCoroutine = StartCoroutine(DelayedEnableTouchToOpenMsg(animationTime));
            SetQuantityText(chestRewardsWindowInstance.GetRewardsLeftToOpen(true), true);
            // A reward requested by a double click is finished at once unless its animation is
            // special; the flag is cleared either way.
            if (skipNextReward)
            {
                bool complementaryAnimationIsSpecial = chestRewardsWindowInstance.PlayingAnimationIsSpecial();
                if (complementaryAnimationIsSpecial)
                {
                    skipNextReward = false;
                }
                else
                {
                    chestRewardsWindowInstance.FinishCurrentAnimation();
                    skipNextReward = false;
                }
            }
        }
    }

    /// <summary>
    /// Callers stop any earlier run before starting a new one, so at most one enable is pending.
    /// </summary>
    IEnumerator DelayedEnableTouchToOpenMsg(float _delay)
    {
        yield return new WaitForSeconds(_delay);

        touchToopenMsgFadeTween.Restart();
        touchToOpenMsg.gameObject.SetActive(true);
    }
    private void HandleOnClose()
    {
        Close();
    }

    private double SecondsSinceLastInterruption()
    {
        // Elapsed seconds since the last forced animation finish.
        return (DateTime.UtcNow - openRewardAnimationInterruptedDate).TotalSeconds;
    }

    private void SetQuantityText(int _quantity, bool _withAnimation)
    {
        // A zero count hides the badge instead of showing "x0".
        if (_quantity == 0)
        {
            ToggleQuantityText(false);
            return;
        }

        // Completing the previous pulse stops scale tweens from stacking and resets the scale.
        if (quantityCardTween != null)
        {
            quantityCardTween.Complete(false);
        }

        if (_withAnimation)
        {
            // Shrinks the badge to 0.75 and back, 0.1 s each way. OnStepComplete sets the text at
            // the end of each half, so the new count first appears while the badge is shrunk.
            quantityCardTween = rewardsLeftLabel.transform.parent.DOScale(0.75f, 0.1f).SetLoops(2, LoopType.Yoyo);
            quantityCardTween.OnStart(delegate () { });
            quantityCardTween.OnStepComplete(() => { rewardsLeftLabel.text = string.Format("x{0}", _quantity); });
        }
        else
        {
            rewardsLeftLabel.text = string.Format("x{0}", _quantity);
        }
    }

    private void ToggleQuantityText(bool _toggle)
    {
        rewardsLeftLabel.transform.parent.gameObject.SetActive(_toggle);
    }
}

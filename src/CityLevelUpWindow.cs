/*
 * Plays a city level-up celebration and then hands out a chest reward. Open hides other windows
 * and the floating HUD layers, then builds one DOTween sequence: the medal and title drop in, the
 * level number changes to the next level, the medal is punched with a sound, glow and a ray flash,
 * and the medal moves to an anchor before a chest is loaded. Tapping the click area opens the
 * chest once it is ready. The chest's opened event generates rewards for the stored level and
 * shows them in the rewards window. Closing that rewards window closes this one and raises
 * OnLevelUpFinish.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

public partial class CityLevelUpWindow : GFFWindow
{
    public delegate void LevelUpFinish();
    public event CityLevelUpWindow.LevelUpFinish OnLevelUpFinish;

    protected override void Awake()
    {
        base.Awake();
        base.gameObject.SetActive(false);
        this.closeIfBackgroundIsClicked = false;
        // Creates the rewards window inactive under rewardsWindowAnchor. OnEnable subscribes to
        // its OnClose without a null check, so it has to exist by then.
        if (this.chestRewardInstance == null)
        {
            this.chestRewardsWindowInstance = UnityEngine.Object.Instantiate<ChestRewardsWindow>(this.chestRewardsWindowPrefab);
            this.chestRewardsWindowInstance.transform.SetParent(this.rewardsWindowAnchor, false);
            this.chestRewardsWindowInstance.gameObject.SetActive(false);
        }
        // These positions are saved so ResetTweenedElements can put the medal and title back after
        // the move tweens have shifted them.
        this.medalOriginalPos = this.medal.transform.localPosition;
        this.titleOriginalPos = this.title.transform.localPosition;
        this.glowParticle.gameObject.SetActive(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // Handlers are added here and removed in OnDisable so they do not stack when the window is
        // shown again.
        this.chestRewardsWindowInstance.OnClose += new ChestRewardsWindow.OnCloseHandler(this.HandleChestRewardsWindowClosed);
        this.areaToClickAndOpenChest.OnClickEvent += new RebornButton.SourceDelegate(this.AreaToClickAndOpenChest_OnClickEvent);
    }

    protected override void OnDisable()
    {
        base.OnDisable();
        if (this.chestRewardsWindowInstance != null)
        {
            this.chestRewardsWindowInstance.OnClose -= new ChestRewardsWindow.OnCloseHandler(this.HandleChestRewardsWindowClosed);
        }
        this.areaToClickAndOpenChest.OnClickEvent -= new RebornButton.SourceDelegate(this.AreaToClickAndOpenChest_OnClickEvent);
    }

    public void Open(int _level)
    {
        // Closes other windows and selection buttons and hides the floating HUD layers. Close sets
        // those layer alphas back to 1.
        GFFWindow.CloseAll(null);
        CityHud.Instance.buildingSelectedButtons.Close();
        CityHud.Instance.obstacleSelectedButtons.Close();
        CityHud.Instance.GetHudLayerGroup(ResourceHud.CanvasLayer.FLOATING_BACK).alpha = 0.0f;
        CityHud.Instance.GetHudLayerGroup(ResourceHud.CanvasLayer.FLOATING_FRONT).alpha = 0.0f;
        base.Open();
        this.level = _level;
        this.areaToClickAndOpenChest.gameObject.SetActive(false);
        this.levelText.text = _level.ToString();
        SoundManager.Instance.Play2DSound(this.cityLevelUpJingle, SoundManager.SoundMangerAudiomixers.ATMOSPHERE);
        this.mySequence = DOTween.Sequence();
        // DOKill stops the endless rotation left from an earlier opening, so the new one does not
        // stack on it. SetLoops(-1) then turns the rays 360 degrees every 20 seconds, forever.
        this.yellowRays.transform.DOKill(false);
        this.yellowRays.transform.DORotate(new Vector3(0.0f, 0.0f, 360f), 20f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);

        Ease ease = Ease.OutCubic;
        float shrinkTime = 0.8f;
        // From() runs each tween from the given value back to the current one. Alpha rises from 0
        // while medal and title shrink from scale 2, and all three run together over the first 0.8
        // seconds.
        Tween medalAndTitleFade = DOTween.To(() => this.medalAndTitle.alpha, x => this.medalAndTitle.alpha = x, 0.0f, shrinkTime).From();
        this.mySequence.Append(medalAndTitleFade);
        Tween medalScale = this.medal.transform.DOScale(2f, shrinkTime).From().SetEase(ease);
        this.mySequence.Join(medalScale);
        Tween titleScale = this.title.transform.DOScale(2f, shrinkTime).From().SetEase(ease);
        this.mySequence.Join(titleScale);

        float levelFadeOutTime = 0.5f;
        // The text is swapped while it is invisible, so the fade-in that follows reveals the next
        // level. For example, Open(4) shows 4, fades out, then shows 5.
        Tween levelFadeOut = DOTween.ToAlpha(() => this.levelText.color, x => this.levelText.color = x, 0.0f, levelFadeOutTime).OnComplete(() =>
        {
            //Because we already gained so, we need to display this for the right level
            this.levelText.text = (_level + 1).ToString();
        });
        this.mySequence.Append(levelFadeOut);

        ease = Ease.OutExpo;
        float levelFadeInTime = 0.2f;
        Tween levelFadeIn = DOTween.ToAlpha(() => this.levelText.color, x => this.levelText.color = x, 1f, levelFadeInTime).SetEase(ease);
        this.mySequence.Append(levelFadeIn);
        Transform levelTransform = this.levelText.transform;
        Vector3 levelScale = this.levelText.transform.localScale;
        Tween levelScaleTween = levelTransform.DOScale(levelScale.magnitude * 1.5f, levelFadeInTime).From().SetEase(ease).SetRelative();
        this.mySequence.Join(levelScaleTween);

        float punchTime = 0.65f;
        // The sequence now lasts 0.8 + 0.5 + 0.2 = 1.5 seconds. The punch callback and medalPunch
        // are inserted at 1.5 − 0.1 = 1.4, overlapping the end of the fade-in.
        float punchAdvance = 0.1f;
        Tween medalPunch = DOTween.To(() => this.medal.transform.localScale, x => this.medal.transform.localScale = x, Vector3.one * 0.8f, punchTime).SetEase(Ease.OutElastic);
        this.mySequence.InsertCallback(this.mySequence.Duration(true) - punchAdvance, () =>
        {
            SoundManager.Instance.Play2DSound(this.punchClip, SoundManager.SoundMangerAudiomixers.PUNCH_FX);
            this.glowParticle.gameObject.SetActive(true);
        });
        this.mySequence.Insert(this.mySequence.Duration(true) - punchAdvance, medalPunch);

        Tween raysFlash = DOTween.ToAlpha(() => this.yellowRays.color, x => this.yellowRays.color = x, 1f, punchTime / 2f).SetLoops(2, LoopType.Yoyo);
        // Duration is read again after medalPunch was added, which ends at 1.4 + 0.65 = 2.05. So
        // the ray flash starts at 1.95, yoyos twice for 0.65 seconds and ends at 2.6.
        this.mySequence.Insert(this.mySequence.Duration(true) - punchAdvance, raysFlash);

        float moveTime = 0.3f;
        Tween medalMove = this.medal.transform.DOMove(this.medalAnchor.transform.position, moveTime, false);
        this.mySequence.Append(medalMove);
        Tween medalShrink = this.medal.transform.DOScale(0.5f, moveTime);
        // The medal move is appended at 2.6 and ends at 2.9. moveStart is therefore 2.6, so the
        // shrink and the title fade run alongside the move.
        float moveStart = this.mySequence.Duration(true) - medalMove.Duration(true);
        this.mySequence.Insert(moveStart, medalShrink);
        Tween titleFade = DOTween.To(() => this.title.alpha, x => this.title.alpha = x, 0.0f, moveTime);
        this.mySequence.Insert(moveStart, titleFade);
        Tween titleShrink = this.title.transform.DOScale(0.3f, moveTime);
        this.mySequence.Insert(moveStart, titleShrink);
        // Close returns these objects to their original canvas.
        CityHud.Instance.SetObjectsToCanvasFront(this.m_objectsForFrontCanvas.ToArray());
        this.mySequence.AppendCallback(() =>
        {
            // Skips loading the chest if the window is no longer open when the sequence reaches
            // this point.
            if (!this.IsOpened)
            {
                return;
            }
            // Once the chest is loaded it is shown and the click area is enabled.
            // HandleOnChestOpened removes the subscription made here.
            this.loadChesthelper.Initialize((ChestController _chest) =>
            {
                this.chestRewardInstance = _chest;
                this.areaToClickAndOpenChest.gameObject.SetActive(true);
                this.chestRewardInstance.gameObject.SetActive(true);
                this.touchToClaim.gameObject.SetActive(true);
                this.chestRewardInstance.OnChestOpened += new ChestController.ChestEventHandler(this.HandleOnChestOpened);
            }, null);
        });

        float claimTime = 0.3f;
        // Starting at 2.9, the prompt fades in from 0 and shrinks from scale 2 over 0.3 seconds.
        // It stays inactive until the chest load callback switches it on.
        Tween claimFade = DOTween.To(() => this.touchToClaim.alpha, x => this.touchToClaim.alpha = x, 0.0f, claimTime).From();
        Tween claimScale = this.touchToClaim.transform.DOScale(2f, claimTime).From();
        this.mySequence.Append(claimFade);
        this.mySequence.Insert(this.mySequence.Duration(true) - claimFade.Duration(true), claimScale);
        this.mySequence.Play();
        this.levelText.transform.localScale = Vector3.one * 3.3f;
    }

    private void HandleChestRewardsWindowClosed()
    {
        // Closes first, so listeners of OnLevelUpFinish see the HUD restored and the chest
        // destroyed.
        this.Close(false);
        if (this.OnLevelUpFinish != null)
        {
            this.OnLevelUpFinish();
        }
    }

    public override void Close(bool _withAnimation)
    {
        base.Close(_withAnimation);
        CityHud.Instance.ReturnObjectsToOriginalCanvas(this.m_objectsForFrontCanvas.ToArray());
        this.ResetTweenedElements();
        if (this.chestRewardInstance != null)
        {
            UnityEngine.Object.Destroy(this.chestRewardInstance.gameObject);
        }
        this.chestRewardInstance = null;
        CityHud.Instance.GetHudLayerGroup(ResourceHud.CanvasLayer.FLOATING_BACK).alpha = 1f;
        CityHud.Instance.GetHudLayerGroup(ResourceHud.CanvasLayer.FLOATING_FRONT).alpha = 1f;
        this.loadChesthelper.Close();
        // Kill(false) stops the sequence without completing it, so callbacks that have not run
        // yet, such as the chest load, do not run.
        this.mySequence.Kill(false);
    }

    private void ResetTweenedElements()
    {
        this.medal.transform.localScale = Vector3.one;
        this.title.transform.localScale = Vector3.one;
        this.medal.transform.localPosition = this.medalOriginalPos;
        this.title.transform.localPosition = this.titleOriginalPos;
        this.glowParticle.gameObject.SetActive(false);
        this.title.alpha = 1f;
    }

    private void AreaToClickAndOpenChest_OnClickEvent(GameObject _source)
    {
        // Clicks do nothing until the chest is ready, and nothing once it is already open. The
        // area is hidden after Open so it cannot be tapped again.
        if (this.chestRewardInstance.ReadyToBeOpened)
        {
            if (this.chestRewardInstance.IsAlreadyOpen)
            {
                return;
            }
            this.chestRewardInstance.Open();
            this.areaToClickAndOpenChest.gameObject.SetActive(false);
        }
    }

    private void HandleOnChestOpened(ChestController _chest)
    {
        this.chestRewardInstance.OnChestOpened -= new ChestController.ChestEventHandler(this.HandleOnChestOpened);
        this.touchToClaim.gameObject.SetActive(false);
        // Rewards are generated for the level passed to Open, not the level + 1 shown in the text.
        // They are tracked, shown, and the rewards window is moved to the front canvas.
        RewardsRegistry rewards = CityManager.Instance.GenerateCityLevelUpRewards(this.level, false);
        EventTracker.Instance.CityLevelUpRewardClaim(rewards);
        this.chestRewardsWindowInstance.OpenAndShowAll(rewards, this.GetType().ToString(), 0.4f, true);
        CityHud.Instance.SetObjectsToCanvasFront(new Transform[1]
        {
            this.chestRewardsWindowInstance.transform
        });
    }
}

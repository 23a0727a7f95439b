/*
 * Plays the full-screen animation shown when the player's league division changes, whether
 * promoted or demoted. Open hides the city HUD's floating layers and selection buttons, fills in
 * localized texts, and starts spinning rays. It also starts a DOTween sequence that swaps the old
 * division icon for the new one. Only when that sequence reaches its end is a background click
 * wired up to close the window. Close removes that handler, restores the tweened elements to what
 * Awake recorded, and shows the HUD layers again.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public partial class DivisionChangeWindow : GFFWindow
{
    //LOCALIZATION
    static readonly string PROMOTED_TITLE_KEY;
    static readonly string DEMOTED_TITLE_KEY;
    static readonly string LEAGUE_LEVEL_KEY;
    static readonly string DIVISION_PROMOTED_MSG_KEY;
    static readonly string DIVISION_DEMOTED_MSG_KEY;
    static readonly string DIVISION_PROMOTED_MAX_MSG_KEY;

    /// <summary>
    /// The promoted, max-promoted and league level keys take the division name as their argument;
    /// the demoted message takes none.
    /// </summary>
    static DivisionChangeWindow()
    {
        //LOCALIZATION
        PROMOTED_TITLE_KEY = "PROMOTED_TITLE";
        DEMOTED_TITLE_KEY = "DEMOTED_TITLE";
        LEAGUE_LEVEL_KEY = "LEAGUE_LEVEL";
        DIVISION_PROMOTED_MSG_KEY = "DIVISION_PROMOTED_MSG";
        DIVISION_PROMOTED_MAX_MSG_KEY = "DIVISION_PROMOTED_MAX_MSG";
        DIVISION_DEMOTED_MSG_KEY = "DIVISION_DEMOTED_MSG";
    }

    protected override void Awake()
    {
        base.Awake();
        gameObject.SetActive(false);
        // Background clicks are turned off so the window cannot be dismissed mid-animation;
        // closing goes through HandleBackgroundClicked, which is subscribed at the end of Open's
        // sequence.
        closeIfBackgroundIsClicked = false;
        // Starting positions are saved so ResetTweenedElements can put the medal and title back
        // after each showing.
        medalOriginalPos = divisionImage.transform.localPosition;
        titleOriginalPos = title.transform.localPosition;
        glowParticlePromoting.gameObject.SetActive(false);
        glowParticleDemoting.gameObject.SetActive(false);
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    public void Open(int _currentDivision, int _newDivision)
    {
        GFFWindow.CloseAll(this);
        CityHud.Instance.buildingSelectedButtons.Close();
        CityHud.Instance.obstacleSelectedButtons.Close();
        CityHud.Instance.GetHudLayerGroup(ResourceHud.CanvasLayer.FLOATING_BACK).alpha = 0f;
        CityHud.Instance.GetHudLayerGroup(ResourceHud.CanvasLayer.FLOATING_FRONT).alpha = 0f;

        base.Open();

        // An equal division counts as a demotion, since only a strictly greater new division
        // promotes.
        bool promoting = _newDivision > _currentDivision;

        string divisionName = divisionLogo.GetDivisionName(_newDivision, leagueEvent);

        mainTitle.text = promoting ? RebornLocalization.Get(PROMOTED_TITLE_KEY) : RebornLocalization.Get(DEMOTED_TITLE_KEY);
        mainTitle.ArabicFix();

        leagueLevelTitle.text = RebornLocalization.Get(LEAGUE_LEVEL_KEY, new string[] { divisionName });
        leagueLevelTitle.ArabicFix();

        // Kills any rotation left from a previous Open without completing it, so the endless spins
        // don't stack.
        yellowRays.transform.DOKill(false);
        if (promoting)
        {
            if (_newDivision == leagueEvent.GetMaxDivisions(false))
            {
                msg.text = RebornLocalization.Get(DIVISION_PROMOTED_MAX_MSG_KEY, new string[] { divisionName });
                msg.ArabicFix();
            }
                
            else
            {
                msg.text = RebornLocalization.Get(DIVISION_PROMOTED_MSG_KEY, new string[] { divisionName });
                msg.ArabicFix();
            }
            yellowRays.color = promoteRaysColor;

            SoundManager.Instance.Play2DSound(gainDivisionJingle, SoundManager.SoundMangerAudiomixers.UI);
            // One full turn every 20 seconds, looping forever; the demotion branch spins slower,
            // at 50 seconds a turn.
            yellowRays.transform.DORotate(new Vector3(0f, 0f, 360f), 20f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);

            EventTracker.Instance.DivisionUp(divisionName);
        }
        else
        {
            msg.text = RebornLocalization.Get(DIVISION_DEMOTED_MSG_KEY);
            msg.ArabicFix();
            yellowRays.color = demoteRaysColor;

            SoundManager.Instance.Play2DSound(loseDivisionJingle, SoundManager.SoundMangerAudiomixers.UI);
            yellowRays.transform.DORotate(new Vector3(0f, 0f, 360f), 50f, RotateMode.LocalAxisAdd).SetEase(Ease.Linear).SetLoops(-1);

            EventTracker.Instance.DivisionDown(divisionName);
        }

        // The old division's icon is shown first; the fade-out tween in the sequence swaps in the
        // new one.
        divisionLogo.InitializeBigIcon(leagueEvent, _currentDivision);

        mySequence = DOTween.Sequence();
        Ease easeRest = Ease.OutCubic;

        //FIRST BRING IN THE MEDAL AND TITLE
        float t = 0.8f;
        // From() plays each tween from the given value to the current one, so the medal and title
        // fade in from 0 and shrink from double size over 0.8 s.
        mySequence.Append(DOTween.To(() => medalAndTitle.alpha, x => medalAndTitle.alpha = x, 0f, t).From());
        mySequence.Join(divisionImage.transform.DOScale(Vector3.one * 2f, t).From().SetEase(easeRest));
        mySequence.Join(title.transform.DOScale(Vector3.one * 2f, t).From().SetEase(easeRest));

        //FADE OUT THE CURRENT ICON AND SWAP IT FOR THE NEW ONE
        float t2 = 0.5f;
        // Once fully faded, the icon switches to the new division at double scale, which the punch
        // tween then brings back down to 1.
        Tween hideIconTween = DOTween.ToAlpha(() => divisionImage.color, x => divisionImage.color = x, 0f, t2).OnComplete(delegate {
            divisionLogo.InitializeBigIcon(leagueEvent, _newDivision);
            divisionImage.transform.localScale = Vector3.one * 2f;
        });
        mySequence.Append(hideIconTween);

        //SHOW THEM AGAIN BIG AND SMOOTH
        Ease easeIcon = Ease.OutExpo;

        float t3 = 0.2f;
        mySequence.Append(DOTween.ToAlpha(() => divisionImage.color, x => divisionImage.color = x, 1f, t3).SetEase(easeIcon));

        float t4 = 0.65f;
        float startPunchOffset = 0.1f;
        Tween tweenScalePunch = null;
        if (promoting)
        {
            tweenScalePunch = DOTween.To(() => divisionImage.transform.localScale, x => divisionImage.transform.localScale = x, Vector3.one, t4).SetEase(Ease.OutElastic);
        }
        else
        {
            tweenScalePunch = DOTween.To(() => divisionImage.transform.localScale, x => divisionImage.transform.localScale = x, Vector3.one, t4).SetEase(easeIcon);
        }
        // Duration() is read anew at each insert. After the fade-in (0.8 s), fade-out (0.5 s) and
        // reappear (0.2 s) it is 1.5, so the sound and particles fire at 1.4 and the 0.65 s punch
        // runs from 1.4 to 2.05.
        mySequence.InsertCallback(mySequence.Duration() - startPunchOffset, delegate
        {
            if (promoting)
            {
                SoundManager.Instance.Play2DSound(punchClipPromote, SoundManager.SoundMangerAudiomixers.SFX);
                glowParticlePromoting.gameObject.SetActive(true);
            }
            else
            {
                SoundManager.Instance.Play2DSound(punchClipDemote, SoundManager.SoundMangerAudiomixers.SFX);
                glowParticleDemoting.gameObject.SetActive(true);
            }
        });
        mySequence.Insert(mySequence.Duration() - startPunchOffset, tweenScalePunch);

        Tween alphaGlow = DOTween.ToAlpha(() => yellowRays.color, x => yellowRays.color = x, 1f, t4 / 2f).SetLoops(2, LoopType.Yoyo);
        // Duration() is now 2.05, so the glow starts at 1.95. Its two yoyo loops of 0.325 s raise
        // the rays to full alpha and back, ending at 2.6.
        mySequence.Insert(mySequence.Duration() - startPunchOffset, alphaGlow);

        // Runs at 2.6 s, after every earlier tween; only from here can a background click close
        // the window.
        mySequence.AppendCallback(delegate
        {
            touchToClaim.gameObject.SetActive(true);
            instancedBackground.GetComponent<RebornButton>().OnClickEvent += HandleBackgroundClicked;
        });
        float hideTime = 0.3f;
        Sequence hideSequence = DOTween.Sequence();
        // The tap prompt then fades in from 0 and shrinks from double size over 0.3 s, ending the
        // sequence at 2.9 s.
        hideSequence.Append(DOTween.To(() => touchToClaim.alpha, x => touchToClaim.alpha = x, 0f, hideTime).From());
        hideSequence.Join(touchToClaim.transform.DOScale(2f, hideTime).From());
        mySequence.Append(hideSequence);
        mySequence.Play();
    }

    /// <summary>
    /// Removes the handler Open's sequence added, so later showings don't pile up handlers, then
    /// restores the HUD layers Open hid.
    /// </summary>
    public override void Close(bool _withAnimation)
    {
        base.Close(_withAnimation);
        instancedBackground.GetComponent<RebornButton>().OnClickEvent -= HandleBackgroundClicked;
        ResetTweenedElements();
        CityHud.Instance.GetHudLayerGroup(ResourceHud.CanvasLayer.FLOATING_BACK).alpha = 1f;
        CityHud.Instance.GetHudLayerGroup(ResourceHud.CanvasLayer.FLOATING_FRONT).alpha = 1f;
    }

    /// <summary>
    /// Returns scales and positions to their Awake values and hides both glow particles, so the
    /// next Open starts from the same layout.
    /// </summary>
    void ResetTweenedElements()
    {
        title.transform.localScale = Vector3.one;
        divisionImage.transform.localScale = Vector3.one;
        divisionImage.transform.localPosition = medalOriginalPos;
        title.transform.localPosition = titleOriginalPos;
        glowParticlePromoting.gameObject.SetActive(false);
        glowParticleDemoting.gameObject.SetActive(false);
        title.alpha = 1f;
    }

    void HandleBackgroundClicked(GameObject _source)
    {
        Close(false);
    }
}

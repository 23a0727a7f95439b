/*
 * Runs a full-screen presentation of a newly obtained fighter through one FSM: a statue opens and
 * spins, the fighter is revealed with blood, star and panel animations, a skill may be picked, the
 * player hires, sells or evolves the fighter, names it, and ends on a shareable show-off screen.
 * Each nested stage state reports its own stage to the idle selector state, which moves one stage
 * forward every time a stage changes back to it. All states share the owner's fighterData, statue,
 * the two fighter instances (one rendered live, one for the snapshot) and one-shot "configured"
 * flags. Open resets these and builds the fighters before any state runs, and Close tears
 * everything down and resets the selector.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using DG.Tweening;
using BeautifyEffect;
using GameSparks.Api.Responses;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Window that handles the animations for the user interface when addind a new gladiator to the player cuadrilla
/// </summary>

public partial class GladiatorPresentationWindow : GFFWindow
{
  [Serializable]
  public partial class GladiatorPresentationWindowAddOrRetireState : FSM.FSMState
  {
    /// <summary>
    /// Hides the fighter panel and all four buttons, so they show only between this state's Enter
    /// and Exit.
    /// </summary>
    public override void Init()
    {
      base.Init();
      myOwner = owner as GladiatorPresentationWindow;
      myOwner.showFighterParent.SetActive(false);
      hireFighterButton.gameObject.SetActive(false);
      retireFighterButton.gameObject.SetActive(false);
      evolutionButton.gameObject.SetActive(false);
      reopenButton.gameObject.SetActive(false);
    }
    public override void Enter(Hashtable _parameters)
    {
      base.Enter(_parameters);

      // Records this stage so that the next return to the selector moves on to name selection.
      myOwner.nextStateSelector.SetCurrentProgress(GladiatorPresentationWindowIdleState.PresentationProgress.ADD_OR_RETIRE_STATE);


      // Each Config call returns at once if it already ran since Open, so calling them here only
      // fills in whatever earlier stages skipped, for example when the presentation jumps straight
      // to this stage.
      myOwner.ConfigureName();
      myOwner.ConfigClass();
      myOwner.ConfigureStats();
      myOwner.ConfigPower();

      hireFighterButton.gameObject.SetActive(true);
      retireFighterButton.gameObject.SetActive(true);
      evolutionButton.gameObject.SetActive(true);

      EventTracker.Instance.GladiatorStatueOpen(myOwner.statue, myOwner.fighterData);

      // The reopen offer is made only for a statue that is not equipped, and while it is visible
      // the resources HUD is limited to the hard-coin counter.
      if (myOwner.statue != null && !myOwner.statue.equipedStatue)
      {
        CityHud.Instance.TogglePiggyBankButton(false);
        CityHud.Instance.ActivateResourcesHud();
        CityHud.Instance.EnableSpecificResources(new ResourceTypes[] { ResourceTypes.HARD_COIN });

        // m_openAgainButtonDisabled is set by DisableOpenAgainButtonForNextOpening and cleared in
        // Close, so it hides the reopen button for a single opening only.
        if (!myOwner.m_openAgainButtonDisabled)
        {
          reopenButton.gameObject.SetActive(true);
          // The price is the statue cost minus this fighter's sell price, as worked out in
          // GetReopenCost.
          int price = GetReopenCost();
          reopenButton.Initialize("OPEN_STATUE_AGAIN_BUTTON", "Open statue again", OpenStatueAgain, price);
        }
      }

      // Handlers are added on every Enter and removed in Exit; without the removal a second visit
      // to this state would run each click handler twice.
      hireFighterButton.OnClickEvent += HireFighterButton_OnClickEvent;
      retireFighterButton.OnClickEvent += RetireFighterButton_OnClickEvent;
      evolutionButton.OnClickEvent += EvolutionButton_OnClickEvent;

      myOwner.skillsRevealController.Initialize(myOwner.fighterData);
    }

    public override void Exit(FSM.FSMState _nextState)
    {
      // Undoes the HUD changes from Enter and the fighter-window settings that the evolution flow
      // may have changed, then hides the buttons again.
      base.Exit(_nextState);

      hireFighterButton.OnClickEvent -= HireFighterButton_OnClickEvent;
      retireFighterButton.OnClickEvent -= RetireFighterButton_OnClickEvent;
      evolutionButton.OnClickEvent -= EvolutionButton_OnClickEvent;
      CityHud.Instance.TogglePiggyBankButton(true);
      CityHud.Instance.DisableResourcesHud();
      CityHud.Instance.FighterWindow.popUpWindow = false;
      CityHud.Instance.FighterWindow.ToggleCloseIfBackgroundClicked(true);

      hireFighterButton.gameObject.SetActive(false);
      retireFighterButton.gameObject.SetActive(false);

      evolutionButton.gameObject.SetActive(false);
      reopenButton.gameObject.SetActive(false);
    }

    //Hire button callback
    void HireFighterButton_OnClickEvent(GameObject _source)
    {
      // Adds the fighter to the city, clears the pending-hire record so it is not offered again,
      // and lets the selector move on to name selection.
      CityManager.Instance.AddGladiator(myOwner.fighterData, true);
      GameFSM.gameData.RemovePendingFighterToHire();
      ChangeState(myOwner.nextStateSelector, null);
    }

    //Retire button callback
    void RetireFighterButton_OnClickEvent(GameObject _source)
    {
      EventTracker.Instance.UIInteraction("Button", "Sell", "Fighter");
      // Only the first price collection returned is offered. The sell window is brought to the
      // canvas front so it draws over this window, and it reports its outcome through
      // OnFighterSold.
      GFFResourcesCollection price = FighterManager.Instance.GetFighterPrice(myOwner.fighterData, true)[0];
      CityHud.Instance.SetObjectsToCanvasFront(GFFBuySellWindow.Instance.transform);
      GFFBuySellWindow.Instance.Open(RebornLocalization.Get("SELL_GLADIATOR"), RebornLocalization.Get("SELL_GLADIATOR_DESCRITIPTION", myOwner.fighterData.name), "Sell Gladiator", price, OnFighterSold, false);
    }

    void EvolutionButton_OnClickEvent(GameObject _source)
    {
      // A temporary fighter instance is built only to hand to the evolution window, and it is
      // destroyed as soon as OpenEvolution returns. Background-click closing of the fighter window
      // stays off during evolution, and Exit switches it back on.
      GameObject fighter = FighterManager.Instance.InstantiateFighter(myOwner.fighterData, true, null, new FIGHTER_PREFABS[] { FIGHTER_PREFABS.CITY, FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.STATS });
      CityFighter cityFighter = fighter.GetComponent<CityFighter>();
      if (cityFighter != null)
      {
        CityHud.Instance.FighterWindow.ToggleCloseIfBackgroundClicked(false);
        CityHud.Instance.SetObjectsToCanvasFront(CityHud.Instance.FighterWindow.transform);
        CityHud.Instance.FighterWindow.OpenEvolution(cityFighter);
        // Listens for the evolution window closing so the presentation can rebuild its fighters
        // with the evolved data.
        CityHud.Instance.FighterWindow.OnClose += FighterWindowOnOnClose;
      }
      Destroy(fighter);
    }

    void FighterWindowOnOnClose()
    {
      // The coroutine runs on the HUD instance. The handler removes itself, so a later close of
      // the fighter window does not rebuild this presentation again.
      CityHud.Instance.StartCoroutine(FighterOnCloseAsync());

      CityHud.Instance.FighterWindow.OnClose -= FighterWindowOnOnClose;
    }

    IEnumerator FighterOnCloseAsync()
    {
      // Both fighter instances are destroyed and rebuilt from fighterData at frame end. A snapshot
      // is then forced, because snapshotTaked is already set from the earlier pass, and the
      // presentation animation is replayed on the new live instance.
      yield return new WaitForEndOfFrame();

      if (myOwner.cityFighter != null) Destroy(myOwner.cityFighter.gameObject);
      if (myOwner.cityFighterForSnapshot != null) Destroy(myOwner.cityFighterForSnapshot.gameObject);
      myOwner.InstantiateFighter(null, false);
      myOwner.InstantiateFighter(null, true);
      myOwner.TakeFighterSnapshot(true);
      myOwner.SetAnimation(FIGHTER_THUMBNAIL_CONFIG_ID);
    }

    void OpenStatueAgain(bool _success)
    {
      // False means the reopen purchase did not complete, and nothing changes.
      if (_success)
      {
        // On reroll the current fighter's sell price is already taken off the reopen cost, so the
        // pending hire is cleared and a new random fighter is rolled for the current HQ level.
        GameFSM.gameData.RemovePendingFighterToHire();

        // The new fighter is rolled for the same statue at the player's current HQ level. All
        // windows are closed and the presentation reopens with consumeStatue false, so Open does
        // not use up the statue a second time.
        int currentHq = GameFSM.gameData.GetHqLevel();
        FighterData randomFighter = FighterManager.Instance.GetRandomStatueFighter(myOwner.statue, currentHq);

        myOwner.Close();
        GFFWindow.CloseAll();
        EventTracker ev = EventTracker.Instance;
        ev.UIInteraction("Button", "Statue ReRoll", myOwner.statue.name);
        CityHud.Instance.OpenGladiatorPresentationWindow(randomFighter, false, myOwner.statue, false, false, false);
      }
    }

    /// <summary>
    /// Example: a statue costing 120 and a fighter selling for 45 give a reopen cost of 120 - 45 =
    /// 75.
    /// </summary>
    int GetReopenCost()
    {
      // THE PROPER PRICE IS THE DIFFERENCE BETWEEN FIGHTER PRICE AND STATUE PRICE
      int fighterPrice = FighterManager.Instance.GetFighterPrice(myOwner.fighterData, true)[0].quantity;
      int statuePrice = myOwner.statue.GetCurrentCost().quantity;

      return statuePrice - fighterPrice;
    }

    //Called from the sell window
    void OnFighterSold(bool _sold, int _hardCoinsCost)
    {
      // A completed sale removes the fighter from the city and clears the pending hire. It also
      // sets fighterSold, so Close opens the hire-gladiator window instead of the fighter window,
      // then saves the game.
      if (_sold)
      {
        CityManager.Instance.SellGladiator(myOwner.cityFighter, false);
        GameFSM.gameData.RemovePendingFighterToHire();
        myOwner.fighterSold = true;
        myOwner.Close();
        SaveGameManager.Instance.SaveGame();
      }
    }
  }


  [Serializable]
  public partial class GladiatorPresentationWindowFirstPartState : FSM.FSMState
  {
    static GladiatorPresentationWindowFirstPartState()
    {
      FIGHTER_THUMBNAIL_CONFIG_ID = "GLADIATOR_PRESENTATION";
      ALPHA_CUT_SHADER_PARAM_NAME = "_AlphaCut";
    }
    /// <summary>
    /// The stars group starts fully opaque because the From fade in the reveal sequence animates
    /// toward the current alpha, so that alpha has to be 1.
    /// </summary>
    public override void Init()
    {
      base.Init();
      myOwner = owner as GladiatorPresentationWindow;
      myOwner.showFighterParent.SetActive(false);

      renderTextureImage.gameObject.SetActive(false);
      starsGroupParent.alpha = 1;
    }



    public override void Enter(Hashtable _parameters)
    {
      base.Enter(_parameters);

      // Records this stage; for non-heroes the next selector entry moves on to skill selection.
      myOwner.nextStateSelector.SetCurrentProgress(GladiatorPresentationWindowIdleState.PresentationProgress.FIRST_PART_STATE);

      // Both flags must be true before Update may leave the state. The exit timer is reloaded from
      // extraTimeToExit on every entry.
      fighterAnimationEnded = false;
      menuAnimationEnded = false;
      timeCounterToExit = extraTimeToExit;

      myOwner.showFighterParent.gameObject.SetActive(true);
      myOwner.fighterThumbnail.gameObject.SetActive(false);

      // The right content, power, stats and skills panels start hidden, and the reveal sequence
      // turns each one on as its tween starts.
      myOwner.rightContent.gameObject.SetActive(false);
      myOwner.powerParent.gameObject.SetActive(false);
      myOwner.statsCanvasGroup.gameObject.SetActive(false);
      myOwner.skillsCanvasGroup.gameObject.SetActive(false);
      myOwner.thumbnailImageShadowEffect.enabled = false;

      myOwner.ConfigureName();
      myOwner.ConfigureStars();

      // The flash particles are cloned under their anchor and kept hidden until the fighter's
      // animation ends; Exit destroys the clone.
      instantiatedSplashParticles = Instantiate(flashParticles);

      instantiatedSplashParticles.transform.SetParent(flashParticlesAnchor, false);
      instantiatedSplashParticles.transform.localPosition = Vector3.zero;
      instantiatedSplashParticles.gameObject.SetActive(false);

      // The blood images get fresh material copies, so the alpha-cut tween changes only these
      // copies. Exit puts the original materials back and destroys the copies.
      topBloodMaterial = new Material(originalTopBloodMaterial);
      bottomBloodMaterial = new Material(originalBottomBloodMaterial);

      topBloodSplash.material = topBloodMaterial;
      bottomBloodSplash.material = bottomBloodMaterial;

      ParticleSystemManager.Instance.CacheParticleSystem(starAppearParticles, false);
      // The coroutine handle is kept so that Exit can stop the build-up if the state is left
      // early.
      startAnimationCoroutine = myOwner.StartCoroutine(StartAnimationCoroutine());

      SoundManager.Instance.Play2DSound(enterJingle, SoundManager.SoundMangerAudiomixers.MUSIC);
    }

    public override void Exit(FSM.FSMState _nextState)
    {
      base.Exit(_nextState);

      if (startAnimationCoroutine != null) myOwner.StopCoroutine(startAnimationCoroutine);

      Destroy(instantiatedSplashParticles.gameObject);

      topBloodSplash.material = originalTopBloodMaterial;
      bottomBloodSplash.material = originalBottomBloodMaterial;

      // The live render image's CanvasGroup alpha is set back to 1 because DelayedTakeSnapshot
      // faded it to 0.
      CanvasGroup renderTextureCanvasGroup = renderTextureImage.GetComponent<CanvasGroup>();
      renderTextureCanvasGroup.alpha = 1;

      Destroy(topBloodMaterial);
      Destroy(bottomBloodMaterial);
    }

    public override void Update()
    {
      base.Update();
      // Leaves only when the snapshot swap and the UI sequence have both finished and
      // extraTimeToExit more seconds of frames have passed. For example, with 1.5 the state
      // lingers about 1.5 s. Heroes jump straight to show-off; other fighters go through the
      // selector to skill selection.
      if (fighterAnimationEnded && menuAnimationEnded)
      {
        if (timeCounterToExit <= 0)
        {
          if (myOwner.fighterData.type == FighterTypes.HERO)
          {
            myOwner.nextStateSelector.GoToShowOffState();
          }
          else
          {
            ChangeState(myOwner.nextStateSelector, null);
          }
        }
        timeCounterToExit -= Time.deltaTime;
      }
    }


    IEnumerator StartAnimationCoroutine()
    {
      // Waits frame by frame until both fighter instances exist, since the object renderer and the
      // animation below need them.
      while (myOwner.cityFighter == null)
      {
        yield return new WaitForEndOfFrame();
      }

      while (myOwner.cityFighterForSnapshot == null)
      {
        yield return new WaitForEndOfFrame();
      }

      // Moves the configured objects to the front canvas, puts the live fighter in the object
      // renderer and starts its presentation animation before the UI sequence is built.
      CityHud.Instance.SetObjectsToCanvasFront(myOwner.m_objectsToFrontCanvas);
      UseObjectRendererWithFighter();

      //Play fighter animation
      PlayFighterAnim();

      sequence = DOTween.Sequence();

      // The top blood splash starts the sequence, with the name fade and scale joined to it so
      // they run at the same time.
      Tween topBloodMaterialAnimation = BloodMaterialAnimation (topBloodSplash, .35f);
      sequence.Append (topBloodMaterialAnimation);

      // From() tweens animate from the given value to the object's current value, so the name
      // fades in from transparent and shrinks from 1.5 scale to its resting scale.
      Tween nameAlphaTween = myOwner.fighterNameLabel.DOFade (0, .75f).From ();
      Tween nameScaleTween = myOwner.fighterNameLabel.transform.DOScale (1.5f, .75f).From ();
      sequence.Join (nameAlphaTween);
      sequence.Join (nameScaleTween);


      Tween bottomBloodMaterialAnimation = BloodMaterialAnimation(bottomBloodSplash, .35f);
      // Placed so it ends with the first block: that block lasts max(0.35, 0.75) = 0.75 s, so the
      // bottom splash starts at 0.75 - 0.35 = 0.40 s.
      sequence.Insert(sequence.Duration() - bottomBloodMaterialAnimation.Duration(), bottomBloodMaterialAnimation);

      Tween starsGroupAlphaTween = starsGroupParent.DOFade(0, .5f).From();
      sequence.Append(starsGroupAlphaTween);


      // Animates stars 0 through rarity inclusive, the same stars ConfigureStars leaves visible.
      // Rarity 2 animates three stars, appended one after another at 0.25 s each, which is 0.75 s
      // in total.
      for (int index = 0; index <= (int) myOwner.fighterData.rarity; index++)
      {
        Image currentStarImage =
          myOwner.stars[index].transform.GetChild(0).GetComponent<Image>();
        Tween starImageAlphaTween =
          currentStarImage.DOFade(0, .25f).From();

        Tween sizeTween = currentStarImage.transform.DOScale (Vector3.one * 2, .25f).From ().SetEase (Ease.OutBounce);
        sequence.Append(starImageAlphaTween);
        sequence.Join(sizeTween);
        // A copy of the loop variable is needed because all closures made in a C# for loop share
        // one variable; without it every OnStart would read the final index.
        int capturedIndex = index;
        starImageAlphaTween.OnStart(() =>
        {
          SoundManager.Instance.Play2DSound(starAppearSounds[capturedIndex], SoundManager.SoundMangerAudiomixers.FX);
          ParticleSystemManager.Instance.Play(starAppearParticles, myOwner.stars[capturedIndex].transform.position);
        });



        sizeTween.OnComplete(() => { });
      }

      sequence.AppendCallback(() =>
      {

      });
      // A 0.2 s pause before the stars group settles into place.
      sequence.AppendInterval(.2f);


      //We move and scale the stars Group
      Tween starsGroupScale =
        starsGroupParent.transform.DOMove(starsAnimationAnchor.position, .3f).From();
      sequence.Append(starsGroupScale);

      Tween endScale = starsGroupParent.transform.DOScale(1.5f, .3f).From();
      sequence.Join(endScale);
      sequence.AppendCallback(() => { myOwner.ConfigPower(); });

      // The right panel fades in from transparent. Its OnStart fills the class, skills and stats
      // first, so the panel never shows empty, and it keeps skillsParent hidden.
      Tween evolveTween = myOwner.rightContent.GetComponent<CanvasGroup>().DOFade (0, .2f).From ();

      evolveTween.OnStart(() =>
      {
        myOwner.ConfigClass();
        myOwner.skillsRevealController.ConfigSkills(myOwner.skillsParent, myOwner.fighterData);
        myOwner.ConfigureStats();
        myOwner.rightContent.SetActive(true);
        myOwner.skillsParent.gameObject.SetActive(false);

        SoundManager.Instance.Play2DSound(menuAppear1, SoundManager.SoundMangerAudiomixers.FX);
      });
      sequence.Append(evolveTween);

      Tween statsAlphaTween = myOwner.statsCanvasGroup.DOFade(0, .2f).From();
      // The stats and skills panels are each switched on at the start of their own fade, with a
      // sound for each.
      statsAlphaTween.OnStart(() =>
      {
        myOwner.statsCanvasGroup.gameObject.SetActive(true);
        SoundManager.Instance.Play2DSound(menuAppear2, SoundManager.SoundMangerAudiomixers.FX);
      });

      Tween skillsAlphaTween = myOwner.skillsCanvasGroup.DOFade(0, .2f).From();
      skillsAlphaTween.OnStart(() =>
      {
        myOwner.skillsCanvasGroup.gameObject.SetActive(true);
        SoundManager.Instance.Play2DSound(menuAppear2, SoundManager.SoundMangerAudiomixers.FX);
      });

      sequence.Append(statsAlphaTween);

      // For heroes, zero-length scale tweens joined to the stats fade collapse the two active and
      // three passive skill slots before the skills panel appears. This needs at least two active
      // and three passive slots.
      if (myOwner.fighterData.type == FighterTypes.HERO)
      {
        Tween skillSlot1ScaleZeroTween =
          myOwner.activeSkillsSlots[0].transform.DOScale(0, 0);
        Tween skillSlot2ScaleZeroTween =
          myOwner.activeSkillsSlots[1].transform.DOScale(0, 0);

        Tween passiveSkillSlot1ScaleZeroTween =
          myOwner.passiveSkillsSlots[0].transform.DOScale(0, 0);
        Tween passiveSkillSlot2ScaleZeroTween =
          myOwner.passiveSkillsSlots[1].transform.DOScale(0, 0);
        Tween passiveSkillSlot3ScaleZeroTween =
          myOwner.passiveSkillsSlots[2].transform.DOScale(0, 0);

        sequence.Join(skillSlot1ScaleZeroTween);
        sequence.Join(skillSlot2ScaleZeroTween);
        sequence.Join(passiveSkillSlot1ScaleZeroTween);
        sequence.Join(passiveSkillSlot2ScaleZeroTween);
        sequence.Join(passiveSkillSlot3ScaleZeroTween);
      }

      sequence.Append(skillsAlphaTween);

      // The five hero slots are then revealed one at a time with a 0.7 s bounce and a sound,
      // adding 3.5 s. Each bounce is paired with a zero-length tween to scale one.
      if (myOwner.fighterData.type == FighterTypes.HERO)
      {
        Tween skillSlot1ScaleBounce =
        myOwner.activeSkillsSlots[0].transform.DOScale (Vector3.one * 2, .7f).From ().OnStart (() => 
      {
        SoundManager.Instance.Play2DSound(skiilAppearsSound, SoundManager.SoundMangerAudiomixers.FX);
      });
        

        Tween skillSlot2ScaleBounce =
        myOwner.activeSkillsSlots[1].transform.DOScale (Vector3.one * 2, .7f).From ().OnStart (() => 
      {
        SoundManager.Instance.Play2DSound(skiilAppearsSound, SoundManager.SoundMangerAudiomixers.FX);
      });

        Tween passiveSkillSlot1ScaleBounce =
        myOwner.passiveSkillsSlots[0].transform.DOScale (Vector3.one * 2, .7f).From ().OnStart (() => 
      {
        SoundManager.Instance.Play2DSound(skiilAppearsSound, SoundManager.SoundMangerAudiomixers.FX);
      });
        Tween passiveSkillSlot2ScaleBounce =
        myOwner.passiveSkillsSlots[1].transform.DOScale (Vector3.one * 2, .7f).From ().OnStart (() => 
      {
        SoundManager.Instance.Play2DSound(skiilAppearsSound, SoundManager.SoundMangerAudiomixers.FX);
      });
        Tween passiveSkillSlot3ScaleBounce =
        myOwner.passiveSkillsSlots[2].transform.DOScale (Vector3.one * 2, .7f).From ().OnStart (() => 
      {
        SoundManager.Instance.Play2DSound(skiilAppearsSound, SoundManager.SoundMangerAudiomixers.FX);
      });

        Tween skillSlot1ScaleGoBack =
        myOwner.activeSkillsSlots[0].transform.DOScale(Vector3.one, 0);
        Tween skillSlot2ScaleGoBack =
          myOwner.activeSkillsSlots[1].transform.DOScale(Vector3.one, 0);

        Tween passiveSkillSlot1ScaleGoBack =
          myOwner.passiveSkillsSlots[0].transform.DOScale(Vector3.one, 0);
        Tween passiveSkillSlot2ScaleGoBack =
          myOwner.passiveSkillsSlots[1].transform.DOScale(Vector3.one, 0);
        Tween passiveSkillSlot3ScaleGoBack =
          myOwner.passiveSkillsSlots[2].transform.DOScale(Vector3.one, 0);



        sequence.Append(skillSlot1ScaleBounce);
        sequence.Join(skillSlot1ScaleGoBack);

        sequence.Append(skillSlot2ScaleBounce);
        sequence.Join(skillSlot2ScaleGoBack);

        sequence.Append(passiveSkillSlot1ScaleBounce);
        sequence.Join(passiveSkillSlot1ScaleGoBack);

        sequence.Append(passiveSkillSlot2ScaleBounce);
        sequence.Join(passiveSkillSlot2ScaleGoBack);

        sequence.Append(passiveSkillSlot3ScaleBounce);
        sequence.Join(passiveSkillSlot3ScaleGoBack);
      }

      sequence.Play();
      // menuAnimationEnded becomes true only when the whole sequence, hero slot reveals included,
      // has finished.
      sequence.OnComplete (() => 
        {
          menuAnimationEnded = true;
        });
        
      // The coroutine ends a frame after starting the sequence, and the sequence keeps running on
      // its own.
      yield return null;
    }


    /// <summary>
    /// Tweens the image material's alpha-cut float from 1 down to its current value over
    /// _animLength, which uncovers the splash gradually. It acts on whatever material the image
    /// holds, here the copies made in Enter.
    /// </summary>
    Tween BloodMaterialAnimation(Image _bloodImage, float _animLength)
    {
      //Blood animation
      Tween bloodMaterialTween =
        _bloodImage.material.DOFloat(1, ALPHA_CUT_SHADER_PARAM_NAME, _animLength).From();

      return bloodMaterialTween;
    }


    void PlayFighterAnim()
    {
      // fighterAnimationEnded is set only through the callback registered here. The state can
      // therefore leave only if the live fighter has a ThumbnailConfigsArray holding this config
      // id, with AnimationNotifier and BlinkController components. Blinking is switched off while
      // the clip plays.
      ThumbnailConfigsArray thumbnailConfigsArray = myOwner.cityFighter.GetComponent<ThumbnailConfigsArray>();
      if (thumbnailConfigsArray != null)
      {
        ThumbnailConfig thumbnailConfig = thumbnailConfigsArray.GetConfig(FIGHTER_THUMBNAIL_CONFIG_ID);
        if (thumbnailConfig != null)
        {
          FighterThumbnailConfig fighterThumbnailConfig = thumbnailConfig as FighterThumbnailConfig;
          Animator animator = myOwner.cityFighter.GetComponent<Animator>();
          animator.Play(fighterThumbnailConfig.animationName);

          myOwner.cityFighter.GetComponent<AnimationNotifier>().RegisterPresentationFinishesCallback(FighterAnimationFinishes);
          myOwner.cityFighter.GetComponent<BlinkController>().enabled = false;
        }
      }
    }

    void FighterAnimationFinishes()
    {
      // When the fighter's presentation clip ends, this shows the flash particles on the front
      // canvas, plays the flash sound and starts the snapshot swap with no delay.
      instantiatedSplashParticles.gameObject.SetActive(true);
      CityHud.Instance.SetObjectsToCanvasFront(instantiatedSplashParticles.transform);
      SoundManager.Instance.Play2DSound(flashAudio, SoundManager.SoundMangerAudiomixers.FX);
      myOwner.StartCoroutine(DelayedTakeSnapshot(0));
    }

    IEnumerator DelayedTakeSnapshot(float _delay)
    {
      // After _delay, the live render fades out over 0.15 s, the snapshot is taken, and the
      // thumbnail fades in over 0.15 s. Only then does fighterAnimationEnded become true. With a
      // delay of 0 the swap takes about 0.3 s.
      yield return new WaitForSeconds(_delay);

      CanvasGroup objectRendererCanvasGroup = renderTextureImage.GetComponent<CanvasGroup>();
      objectRendererCanvasGroup.DOFade(0, .15f);

      yield return new WaitForSeconds(.15f);

      myOwner.TakeFighterSnapshot();

      CanvasGroup fighterThumbnailCanvasGroup = myOwner.fighterThumbnail.GetComponent<CanvasGroup>();
      fighterThumbnailCanvasGroup.DOFade(0, .15f).From();

      yield return new WaitForSeconds(.15f);

      fighterAnimationEnded = true;
    }

    void UseObjectRendererWithFighter()
    {
      // The ground plane is shown for the fighter render, while the statue stage hides it.
      ObjectRenderer.Instance.ShowPlane = true;

      //Open the the object renderer with the fighter. If the fighter is open without be open with the object renderer, a disable item error appears
      Vector2 objectRendererResolution = ObjectRenderer.GetRectTransformSizeInPixels(CityHud.Instance.hudCamera, renderTextureImage.transform as RectTransform);
      // The render size is the pixel size of the render image's rect as seen by the HUD camera, so
      // the live render matches the image it fills.
      ObjectRenderer.Instance.OpenInstantiated(myOwner.cityFighter.gameObject, FIGHTER_THUMBNAIL_CONFIG_ID,
        (int) objectRendererResolution.x, (int) objectRendererResolution.y, 15, 10, 50, true, ignoreSnapshotSize:true);

      //Point the fighter thumbnail to the same direction as the camera
      myOwner.cityFighter.GetComponent<FighterCityController>().ToogleLookAt(ObjectRenderer.Instance.Cam.transform);
    }
  }

  [Serializable]
  public partial class GladiatorPresentationWindowIdleState : FSM.FSMState
  {
    /// <summary>
    /// Stages in running order. Enter adds one to currentProgress, so the order of these values is
    /// the order the states run in. NONE is the default and the value Reset returns to.
    /// </summary>
    public enum PresentationProgress { NONE, OPEN_STATUE_STATE, FIRST_PART_STATE, SELECT_SKILL_STATE, ADD_OR_RETIRE_STATE, SELECT_NAME_STATE, SHOW_OFF_STATE, FINISHED }

    static GladiatorPresentationWindowIdleState()
    {
      FINISH_PARAM_NAME = "Finish";
    }

    public override void Init()
    {
      base.Init();
      myOwner = owner as GladiatorPresentationWindow;
    }

    /// <summary>
    /// Each stage's Enter calls this with its own value, so changing back to the selector always
    /// moves on to the following value.
    /// </summary>
    public void SetCurrentProgress(PresentationProgress _progress)
    {
      currentProgress = _progress;
    }

    public override void Enter(Hashtable _parameters)
    {
      base.Enter(_parameters);

      // FINISHED is terminal: entering again does nothing until Reset.
      if (currentProgress == PresentationProgress.FINISHED) return;

      // Example: after the skill stage set SELECT_SKILL_STATE, the increment gives
      // ADD_OR_RETIRE_STATE and that state is entered. From SHOW_OFF_STATE the increment reaches
      // FINISHED and the window closes.
      currentProgress++;

      switch (currentProgress)
      {
        case PresentationProgress.OPEN_STATUE_STATE:
          {
            ChangeState (myOwner.openStatueState, null);
          }
          break;

        case PresentationProgress.FIRST_PART_STATE:
          {
            ChangeState(myOwner.firstPartState, null);
          }
          break;


        case PresentationProgress.SELECT_SKILL_STATE:
          {
            ChangeState(myOwner.selectSkillState, null);
          }
          break;


        case PresentationProgress.ADD_OR_RETIRE_STATE:
          {
            ChangeState(myOwner.addOrRetireState, null);
          }
          break;

        case PresentationProgress.SELECT_NAME_STATE:
          {
            ChangeState(myOwner.selectNameState, null);
          }
          break;

        case PresentationProgress.SHOW_OFF_STATE:
          {
            ChangeState(myOwner.showOffState, null);
          }
          break;

        case PresentationProgress.FINISHED:
          {
            myOwner.Close();
          }
          break;
      }
    }

    public void GoToShowOffState()
    {
      // Set one stage short so the increment lands on SHOW_OFF_STATE, skipping any stages in
      // between.
      currentProgress = PresentationProgress.SELECT_NAME_STATE;
      ChangeState(myOwner.nextStateSelector, null);
    }

    public void GoToFirstStep()
    {
      // Set to the statue stage so the increment lands on FIRST_PART_STATE, skipping the statue
      // opening.
      currentProgress = PresentationProgress.OPEN_STATUE_STATE;
      ChangeState(myOwner.nextStateSelector, null);
    }

    public void Reset()
    {
      // Called from Close, so the next Open starts from NONE and its first selector entry opens
      // the statue.
      currentProgress = PresentationProgress.NONE;
    }
  }

  [Serializable]
  public partial class GladiatorPresentationWindowOpenStatueState : FSM.FSMState
  {
    public override void Init()
    {
      base.Init();
      myOwner = owner as GladiatorPresentationWindow;
      // Hides the statue panel and the dark background until Enter.
      myOwner.openStatueParent.SetActive(false);
      darkBackground.gameObject.SetActive(false);
    }


    public override void Enter(Hashtable _parameters)
    {
      base.Enter(_parameters);

      myOwner.nextStateSelector.SetCurrentProgress(GladiatorPresentationWindowIdleState.PresentationProgress.OPEN_STATUE_STATE);

      myOwner.openStatueParent.SetActive(true);

      // The renderer camera's background colour is saved and replaced with fully transparent
      // black, and Exit restores it.
      objectRendererCameraOriginalBackgroundColor = ObjectRenderer.Instance.Cam.backgroundColor;
      Color t = Color.black;
      t.a = 0;
      ObjectRenderer.Instance.Cam.backgroundColor = t;

      ObjectRenderer.Instance.ShowPlane = false;
      // The plane is hidden for the statue render; the fighter render turns it back on.
      ObjectRenderer.Instance.SetCameraAttributes(15, 10, 30 , false);

      Vector2 objectRendererResolution = ObjectRenderer.GetRectTransformSizeInPixels(CityHud.Instance.hudCamera , renderTextureImage.transform as RectTransform);

      // Without a statue the selector runs at once and moves on to the first part. Exit still runs
      // later, and its null checks cover the objects that were never made.
      if (myOwner.statue == null)
      {
        ChangeState(myOwner.nextStateSelector, null);
        return;
      }

      // The statue model is created and shown in the object renderer with its own config id. The
      // render image stays inactive here.
      instantiatedStatue = myOwner.statue.InstantiateModel();
      renderTextureImage.gameObject.SetActive(false);

      ObjectRenderer.Instance.OpenInstantiated(instantiatedStatue,
        "STATUE_3D", (int) objectRendererResolution.x, (int) objectRendererResolution.y, 15, 10, 30, true, ignoreSnapshotSize:true);



      // The open particles are cloned under the render image at local z = -3, kept hidden until
      // the spin starts, and moved to the front canvas.
      instantiatedOpenParticles = Instantiate(openStatueParticles);
      instantiatedOpenParticles.transform.SetParent(renderTextureImage.transform, false);
      instantiatedOpenParticles.transform.localPosition = Vector3.forward * -3;
      instantiatedOpenParticles.gameObject.SetActive(false);

      CityHud.Instance.SetObjectsToCanvasFront(instantiatedOpenParticles.transform);


      darkBackground.gameObject.SetActive(true);

      // The handle is kept so that Exit can stop the animation coroutine.
      openStatueAnimationCoroutine = myOwner.StartCoroutine(OpenStatueAnimation());


      SoundManager.Instance.Play2DSound(openStatueSound, SoundManager.SoundMangerAudiomixers.FX);
    }


    public override void Exit(FSM.FSMState _nextState)
    {
      base.Exit(_nextState);


      // Exit stops the coroutine and destroys the statue. It returns the particles to their
      // original canvas, or clears missed cache objects when none were made, then destroys them,
      // closes the renderer and restores the camera colour.
      if (openStatueAnimationCoroutine != null)
      {
        myOwner.StopCoroutine(openStatueAnimationCoroutine);
      }

      if (instantiatedStatue != null)
      {
        Destroy (instantiatedStatue);
      }


      if (instantiatedOpenParticles != null)
      {
        CityHud.Instance.ReturnObjectsToOriginalCanvas(instantiatedOpenParticles.transform);
      }
      else
      {
        CityHud.Instance.RemoveMissedCacheObjects();
      }

      if (instantiatedOpenParticles != null)
      {
        Destroy(instantiatedOpenParticles);
      }
      ObjectRenderer.Instance.Close(true);

      ObjectRenderer.Instance.Cam.backgroundColor = objectRendererCameraOriginalBackgroundColor;
      myOwner.openStatueParent.SetActive(false);
      darkBackground.gameObject.SetActive(false);
    }


    IEnumerator OpenStatueAnimation()
    {
      // Timeline: the dark background fades in from 0.25 alpha over 0.3 s. The statue then spins
      // 15 full turns (5400 degrees) around its local up axis, easing in, and the open particles
      // appear as the spin starts.
      Sequence backgroundAlphaSequence = DOTween.Sequence();

      CanvasGroup darkBackgroundCanvasGroup = darkBackground.GetComponent<CanvasGroup>();
      Tween darkBackgroundTween = darkBackgroundCanvasGroup.DOFade(.25f, .3f).From();
      backgroundAlphaSequence.Append(darkBackgroundTween);

      //Statue rotation animation
      Tween statueRotationTween =
        instantiatedStatue.transform.DORotate
          (
            Vector3.up * 360 * 15,
            openStatueRotationLength,
            RotateMode.LocalAxisAdd
          )
        .SetEase(Ease.InQuad)
        .OnStart
        (
          () =>
          {
            instantiatedOpenParticles.gameObject.SetActive(true);
          }
        );

        backgroundAlphaSequence.Append(statueRotationTween);


      //Statue break animation
      float animDuration = statueShakeBreakAnimationLength;
      // The break clip is scheduled statueShakeBreakAnimationLength seconds before the spin ends.
      // Example: a 3 s spin and a 1 s break give a 3.3 s sequence with the callback at 2.3 s. It
      // plays only if the statue has an Animator.
      float statueBreakAnimationAnchorTime = backgroundAlphaSequence.Duration () - animDuration;
      backgroundAlphaSequence.InsertCallback (statueBreakAnimationAnchorTime, () => 
        {
          Animator statueAnimator = instantiatedStatue.GetComponent<Animator>();

          if (statueAnimator != null)
          {
            statueAnimator.Play("StatueBreak");      
          }
        } );
        
      
      // After the spin, the sequence waits delayBeforeExit seconds before its completion returns
      // to the selector, which moves on to the first part.
      backgroundAlphaSequence.AppendInterval (delayBeforeExit);

  
      backgroundAlphaSequence.OnComplete(() =>
      {
        ChangeState(myOwner.nextStateSelector, null);
      });
      backgroundAlphaSequence.Play();

      yield return null;
    }
  }

  [Serializable]
  public partial class GladiatorPresentationWindowSecondPartState : FSM.FSMState
  {
    public override void Init()
    {
      base.Init();
      myOwner = owner as GladiatorPresentationWindow;
      myOwner.showFighterParent.SetActive(false);
    }

    public override void Enter(Hashtable _parameters)
    {
      base.Enter(_parameters);

      // Shows the fighter panel with its stars, name and power filled, then starts a short
      // coroutine whose handle Exit uses to stop it.
      myOwner.showFighterParent.SetActive(true);

      myOwner.ConfigureStars();
      myOwner.ConfigureName();
      myOwner.ConfigPower();

      animationCoroutine = myOwner.StartCoroutine(StartAnimationCoroutine());
    }

    public override void Exit(FSM.FSMState _nextState)
    {
      base.Exit(_nextState);

      if (animationCoroutine != null) myOwner.StopCoroutine(animationCoroutine);
    }

    IEnumerator StartAnimationCoroutine()
    {
      Sequence sequence = DOTween.Sequence();

      CanvasGroup rightContentCanvasGroup = myOwner.rightContent.GetComponent<CanvasGroup>();
      // Builds a 0.35 s fade-in from transparent for the right panel. This tween is not added to
      // the sequence and runs by itself.
      Tween rightContentAlphaTween = rightContentCanvasGroup.DOFade(0, .35f).From();
      sequence.Play();

      yield return null;
    }

  }

  [Serializable]
  public partial class GladiatorPresentationWindowSelectNameState : FSM.FSMState
  {
    static GladiatorPresentationWindowSelectNameState()
    {
      NAME_FIGHTER_TTILE_KEY = "NAME_FIGHTER_TITLE";
    }

    public override void Init()
    {
      base.Init();
      myOwner = owner as GladiatorPresentationWindow;
      myOwner.showFighterParent.SetActive(false);
    }

    public override void Enter(Hashtable _parameters)
    {
      base.Enter(_parameters);
      // Records this stage, brings the name window to the front and opens it with the current
      // name, the title key, the maximum name length and the label to update.
      myOwner.nextStateSelector.SetCurrentProgress(GladiatorPresentationWindowIdleState.PresentationProgress.SELECT_NAME_STATE);
      CityHud.Instance.SetObjectsToCanvasFront(CityHud.Instance.writeNameWindow.transform);
      CityHud.Instance.OpenWriteTextWindow(myOwner.fighterData.name, NAME_FIGHTER_TTILE_KEY,
        FighterManager.FIGHTER_NAME_MAX_LENGH, null, myOwner.fighterNameLabel);
      // Subscribes on each entry; the handler removes itself on its first call.
      CityHud.Instance.writeNameWindow.OnWriteNameEnd += CityHud_Instance_writeNameWindow_OnWriteNameEnd;
    }

    void CityHud_Instance_writeNameWindow_OnWriteNameEnd(string _newName)
    {
      // Unsubscribing first means later uses of the shared name window do not rename this fighter.
      CityHud.Instance.writeNameWindow.OnWriteNameEnd -= CityHud_Instance_writeNameWindow_OnWriteNameEnd;

      // Stores the new name on the fighter data and lets the selector move on to the show-off
      // stage.
      myOwner.fighterData.SetFighterName(_newName);
      ChangeState(myOwner.nextStateSelector, null);
    }
  }

  [Serializable]
  public partial class GladiatorPresentationWindowSelectSkillState : FSM.FSMState
  {
    public override void Init()
    {
      base.Init();
      myOwner = owner as GladiatorPresentationWindow;
      myOwner.showFighterParent.SetActive(false);
    }

    public override void Enter(Hashtable _parameters)
    {
      base.Enter(_parameters);

      myOwner.nextStateSelector.SetCurrentProgress(GladiatorPresentationWindowIdleState.PresentationProgress.SELECT_SKILL_STATE);

      myOwner.showFighterParent.SetActive(true);
      // The pending-skills flag goes into the generator. The generator reports whether there is
      // anything to choose, how many rerolls are allowed and whether the choice is an active
      // skill. That last answer goes into the active field, which the callback reads again.
      bool hasPendingSkills = GameFSM.gameData.FighterHasPendingSkills(myOwner.fighterData.id);

      //Generate a set of random skills with its correspondant level
      SkillScriptableObject [] selectableSkills;
      int amentRerolls;
      bool hasSkillsToSelect = FighterManager.Instance.GenerateRandomSetOfSkillsToSelect(myOwner.fighterData, 
                                  hasPendingSkills, out selectableSkills, 
                                  out amentRerolls, out active);

      myOwner.skillsRevealController.ConfigSkills(myOwner.skillsParent, myOwner.fighterData);
      
      if (hasSkillsToSelect)
      {
        // The new skill goes into the first empty slot of its kind. For example, with one active
        // skill already learned, the slot is activeSkillsSlots[1].
        Transform insertionSlotTransform = null;
        if (active)
        {
          insertionSlotTransform = myOwner.activeSkillsSlots[myOwner.fighterData.activeSkills.Count].transform;
        }
        else
        {
          insertionSlotTransform = myOwner.passiveSkillsSlots[myOwner.fighterData.passiveSkills.Count].transform;
        }


        // The skill window is brought to the front and calls SkillSelectedCallback with the chosen
        // skill and its level. The UI is filled and the snapshot taken now, and
        // TakeFighterSnapshot returns early if one already exists.
        CityHud.Instance.SetObjectsToCanvasFront(CityHud.Instance.skillSelectionWindow.transform);
        CityHud.Instance.OpenSkillSelectionWindow(myOwner.fighterData, amentRerolls, SkillSelectedCallback, insertionSlotTransform, selectableSkills);

        myOwner.ConfigureName();
        myOwner.ConfigClass();
        myOwner.ConfigureStats();
        myOwner.ConfigPower();

        myOwner.TakeFighterSnapshot();
      }
      else
      {
        // With nothing to choose, the selector moves straight on to the add-or-retire stage.
        ChangeState(myOwner.nextStateSelector, null);
      }
    }

    void SkillSelectedCallback(SkillScriptableObject _selectedSkill, int _skillLevel)
    {
      SoundManager.Instance.Play2DSound(skillSelectedSound, SoundManager.SoundMangerAudiomixers.FX);

      // Adds the skill, passing the inverse of active, and clears this fighter's pending skills if
      // any remain.
      myOwner.fighterData.AddNewSkill(_selectedSkill.ID(), !active, _skillLevel);

      if (GameFSM.gameData.FighterHasPendingSkills(myOwner.fighterData.id))
      {
        GameFSM.gameData.RemovePendingSkills(myOwner.fighterData.id);
      }

      // Saves with an upload and refreshes the skill display before moving on to add-or-retire.
      SaveGameManager.Instance.SaveGameSoftWithUpload("SkillSelection");
      myOwner.skillsRevealController.ConfigSkills(myOwner.skillsParent, myOwner.fighterData);
      ChangeState(myOwner.nextStateSelector, null);
    }
  }

  [Serializable]
  public partial class GladiatorPresentationWindowShowOffState : FSM.FSMState
  {
    public override void Init()
    {
      base.Init();
      myOwner = owner as GladiatorPresentationWindow;
      myOwner.showFighterParent.SetActive(false);
      shareButton.gameObject.SetActive(false);
      exitButton.gameObject.SetActive(false);
    }

    public override void Enter(Hashtable _parameters)
    {


      base.Enter(_parameters);

      // Records this stage, so the next selector entry reaches FINISHED and closes the window.
      myOwner.nextStateSelector.SetCurrentProgress(GladiatorPresentationWindowIdleState.PresentationProgress.SHOW_OFF_STATE);

      shareButton.OnClickEvent += ShareButton_OnClickEvent;
      exitButton.OnClickEvent += ExitButton_OnClickEvent;

      myOwner.showFighterParent.SetActive(true);
      shareButton.gameObject.SetActive(true);
      exitButton.gameObject.SetActive(true);


      CityHud.Instance.TogglePiggyBankButton(false);

      // Every section is configured here because show-off mode enters this state straight from
      // Open. The one-shot flags turn calls for sections already done into no-ops.
      myOwner.ConfigureName();
      myOwner.ConfigClass();
      myOwner.ConfigureStars();
      myOwner.ConfigureStats();
      myOwner.ConfigPower();
      myOwner.skillsRevealController.ConfigSkills(myOwner.skillsParent, myOwner.fighterData);
      myOwner.TakeFighterSnapshot();
      myOwner.SetAnimation(FIGHTER_THUMBNAIL_CONFIG_ID);




      myOwner.skillsRevealController.Initialize(myOwner.fighterData);

      // The front-canvas objects moved here are returned by Exit.
      CityHud.Instance.SetObjectsToCanvasFront(myOwner.m_objectsToFrontCanvas);

    }

    public override void Exit(FSM.FSMState _nextState)
    {
      base.Exit(_nextState);


      // Removes the handlers added in Enter, hides both buttons and puts the HUD state back.
      shareButton.OnClickEvent -= ShareButton_OnClickEvent;
      exitButton.OnClickEvent -= ExitButton_OnClickEvent;
      shareButton.gameObject.SetActive(false);
      exitButton.gameObject.SetActive(false);

      CityHud.Instance.TogglePiggyBankButton(true);
      CityHud.Instance.ReturnObjectsToOriginalCanvas(myOwner.m_objectsToFrontCanvas);
    }

    void ExitButton_OnClickEvent(GameObject _source)
    {
      // Closing the window also returns all moved objects and opens the follow-up window chosen in
      // Close.
      myOwner.Close();
    }

    void ShareButton_OnClickEvent(GameObject _source)
    {
      myOwner.ShareFighterImage();
    }

  }

  /// <summary>
  /// Built in Awake and holding every stage state; the states move between each other through it.
  /// </summary>
  public FSM Fsm { get; private set; }

  static GladiatorPresentationWindow()
  {
    FIGHTER_THUMBNAIL_CONFIG_ID = "GLADIATOR_PRESENTATION_SNAPSHOT";
    // The five stats shown in the stats panel, in display order; ConfigureStats makes one row for
    // each.
    MAIN_STATS = new StatType[] { StatType.ATTACK, StatType.DAMAGE, StatType.DEFENSE, StatType.ARMOR, StatType.HEALTH };
  }

  protected override void Awake()
  {
    base.Awake();

    canvasGroup = GetComponent<CanvasGroup>();
    Fsm = FSM.CreateFSM(this);
    // Registers the selector together with the six stage states it can change to.
    Fsm.AddFSMState(nextStateSelector, openStatueState , firstPartState,
      selectSkillState, addOrRetireState, selectNameState, showOffState);
    
    // NativeShare is looked up here and again before each share.
    NativeShare = this.gameObject.GetComponent<NativeShare>();
  }

  public override void Open()
  {
    base.Open();            

  }

  /// <summary>
  /// Main entry point: fighterData and statue must be set, and the fighters built, before any state
  /// runs.
  /// </summary>
  public void Open(FighterData _fighter, bool _showOffMode, StatueSO _fighterStatue = null, 
      bool _consumeStatue = true, bool _hiringHero = false)
  {
    Open();

    canvasGroup.alpha = 1;
    
    fighterSold = false;
    fighterData = _fighter;
    statue = _fighterStatue;

    // Screens wider than 1140 px render the thumbnail at 0.75 resolution. For example, 1920 wide
    // gives 0.75 and 1136 wide gives 1.
    fighterThumbnail.resolutionMultiplier = (Screen.width > 1140) ? 0.75f : 1f;
    // Clears the one-shot flags so every section is filled again for the new fighter.
    snapshotTaked = classConfigured = powerConfigured = nameConfigured = statsConfigured = starsConfigured = false;

    // The live instance and the snapshot instance are both built before any state, and the first
    // part waits for both.
    InstantiateFighter(null, false);
    InstantiateFighter(null, true);

    skillsRevealController.ResetSkillReveals();

    CityHud.Instance.DisableResourcesHud();
    CityHud.Instance.TogglePiggyBankButton(false);
    
    // A hero hire starts at the first part, show-off mode goes straight to the final screen, and
    // otherwise the full flow runs from the statue.
    if (_hiringHero)
    {
      nextStateSelector.GoToFirstStep();
    }
    else if (_showOffMode)
    {
      nextStateSelector.GoToShowOffState();
    }
    else
    {
      // The statue is used up only when one is given and consumption is requested. The fighter is
      // recorded as pending hire and saved before the presentation starts. Hiring, selling and
      // rerolling clear that record.
      if (_fighterStatue != null)
      {
        if (_consumeStatue)
        {
          GameFSM.gameData.UseStatue(_fighterStatue);
        }
      }

      GameFSM.gameData.SetPendingFighterToHire(_fighter);
      SaveGameManager.Instance.SaveGame();

      // The selector starts from NONE, so this first entry opens the statue stage.
      Fsm.ChangeState(nextStateSelector, null);
    }
  }

  public override void Close(bool _withAnimation = true)
  {
    base.Close(_withAnimation);

    #region Reset Data
    // Turns the thumbnail post effects back on after TakeFighterSnapshot switched them off.
    ToggleSnapshotEffects(true);
    CityHud.Instance.ActivateResourcesHud();
    CityHud.Instance.RestoreResources();
    CityHud.Instance.TogglePiggyBankButton(true);

    // Cancels outstanding async requests only while their ids are still set; InstantiateFighter
    // clears each id once its instance exists.
    if (!string.IsNullOrEmpty(fighterAsyncId))
    {
      FighterManager.Instance.RemoveAsyncRequest(fighterAsyncId);
    }

    if (!string.IsNullOrEmpty(fighterAsyncIdForSnapshot))
    {
      FighterManager.Instance.RemoveAsyncRequest(fighterAsyncIdForSnapshot);
    }

    if (cityFighter != null)
    {
      Destroy(cityFighter.gameObject);
    }

    if (cityFighterForSnapshot != null)
    {
      Destroy(cityFighterForSnapshot.gameObject);
    }

    // Destroys the stat rows that ConfigureStats made and nulls the array so the next opening
    // builds fresh ones.
    if (fighterStatsDetails != null)
    {
      for (int index = 0; index < fighterStatsDetails.Length; index++)
      {
        Destroy(fighterStatsDetails[index].gameObject);
      }

      fighterStatsDetails = null;
    }

    ObjectRenderer.Instance.Close(true);
    #endregion

    fighterThumbnail.DestroyThumbnail();
    nextStateSelector.Reset();

    showFighterParent.gameObject.SetActive(false);
    openStatueParent.gameObject.SetActive(false);

    // The id is read here because fighterData is nulled further down.
    string fighterId = fighterData.id;

    cityFighter = null;
    cityFighterForSnapshot = null;

    // If not sold, the fighter window reopens on the owned fighter. Non-heroes are looked up in
    // the city by id, and nothing opens if there is no such entity. Heroes are found by name in
    // the hero unlocks. After a sale, the hire window opens at the gladiator residence if one
    // exists.
    if (!fighterSold)
    {
      if (fighterData.type != FighterTypes.HERO)
      {
        AbstractEntity entity = CityManager.Instance.GetEntity(fighterId);
        if (entity != null)
        {
          CityHud.Instance.FighterWindow.OpenWithOwnedFighter(entity as CityFighter);
        }
      }
      else
      {
        HeroFigtherSO heroFigtherSo = FighterManager.Instance.heroesUnlocks.GetHeroByName(fighterData.name);

        CityHud.Instance.FighterWindow.OpenWithOwnedFighter(heroFigtherSo.GetCityFighter());
      }
    }
    else
    {
      Building gladiatorResidence = CityManager.Instance.FindBuilding(UniqueBuildingTypes.GLADIATOR_RESIDENCE);
      if (gladiatorResidence != null)
      { 
        CityHud.Instance.OpenHireGladiator(gladiatorResidence);
      }
    }

    fighterData = null;

    skillsRevealController.ToggleRevealButtons(false);

    ObjectRenderer.Instance.Close(true);
    CityHud.Instance.ReturnAllObjectsToOriginalCanvas();
    // Cleared here so a disabled reopen button lasts for one opening only.
    m_openAgainButtonDisabled = false;
  }

  void InstantiateFighter(Action _fighterCreated, bool _forSnapshot)
  {
    // Builds one fighter with the global stat bonuses applied. The instance is named after the
    // fighter id, for example "g7_PRESENTATION_SNAPSHOT" for id g7. Its async id is cleared once
    // the instance exists, and the optional callback then runs.
    string fighterId = null;

    if (_forSnapshot)
    {
      fighterAsyncIdForSnapshot = fighterId = string.Format("{0}_PRESENTATION_SNAPSHOT", fighterData.id);
    }
    else
    {
      fighterAsyncId = fighterId = string.Format("{0}_PRESENTATION", fighterData.id);
    }

    Dictionary<StatType, float> statsBonus = GameFSM.gameData.GetGlobalAccumulatedStatsBonus(CityManager.Instance.exampleFighterStats.fighterStats);

    GameObject instantiatedFighter = FighterManager.Instance.
      InstantiateFighter(fighterData, true, statsBonus,
        new FIGHTER_PREFABS[] { FIGHTER_PREFABS.STATS, FIGHTER_PREFABS.VISUAL, FIGHTER_PREFABS.CITY });

    if (_forSnapshot)
    {
      cityFighterForSnapshot = instantiatedFighter.GetComponent<CityFighter>();
      cityFighterForSnapshot.name = fighterId;
      fighterAsyncIdForSnapshot = null;
    }
    else
    {
      cityFighter = instantiatedFighter.GetComponent<CityFighter>();
      cityFighter.name = fighterId;
      fighterAsyncId = null;
    }


    if (_fighterCreated != null) _fighterCreated ();
  }

  #region Disable Replay Button
  /// <summary>
  /// This is used by the gladiator deck requirements
  /// </summary>
  public void DisableOpenAgainButtonForNextOpening()
  {
    // Hides the reopen offer in the add-or-retire stage for the next opening only, since Close
    // clears the flag.
    m_openAgainButtonDisabled = true;
  }
  #endregion

  #region Fighter Snapshot
  /// <summary>
  /// Opens the 3D fighter in the object renderer for its snapshot. Only done once unless it is forced
  /// </summary>
  void TakeFighterSnapshot(bool forceTakeSnapshot = false)
  {
    // Returns early when a snapshot was already taken unless forced, and whenever the snapshot
    // instance is missing.
    if (snapshotTaked && !forceTakeSnapshot) return;
    if (cityFighterForSnapshot == null) return;

    snapshotTaked = true;

    // The thumbnail camera's ambient occlusion and Beautify are switched off for the photo, and
    // Close switches them back on.
    ToggleSnapshotEffects(false);

    // Width and height are passed as 0, unlike the live render, which uses the render image's
    // pixel size.
    ObjectRenderer.Instance.OpenInstantiated(cityFighter.gameObject,
      FIGHTER_THUMBNAIL_CONFIG_ID, 0, 0, 15, 10, 50, true, ignoreSnapshotSize:true);
  }

  void SetAnimation(string fighterThumbNailConfigID)
  { 
    // Uses the same config lookup as PlayFighterAnim but registers no finish callback, so it only
    // plays the clip and stops blinking.
    ThumbnailConfigsArray thumbnailConfigsArray = cityFighter.GetComponent<ThumbnailConfigsArray>();
    if (thumbnailConfigsArray != null)
    {
      ThumbnailConfig thumbnailConfig = thumbnailConfigsArray.GetConfig(fighterThumbNailConfigID);
      if (thumbnailConfig != null)
      {
        FighterThumbnailConfig fighterThumbnailConfig = thumbnailConfig as FighterThumbnailConfig;
        Animator animator = cityFighter.GetComponent<Animator>();
        animator.Play(fighterThumbnailConfig.animationName);

        cityFighter.GetComponent<BlinkController>().enabled = false;
      }
    }
  }


  //If the toggle is true its called from this window Close to reset the values of the postprocess
  //if the toggle is false its called when preparing the fighter photo that goes to the object renderer
  void ToggleSnapshotEffects(bool _toggle)
  {
    // Either component may be missing from the thumbnail camera, and a missing one is skipped.
    ScreenSpaceAmbientOcclusion screenSpace = ThumbnailManager.Instance.Cam.GetComponent<ScreenSpaceAmbientOcclusion>();
    if (screenSpace != null)
    {
      screenSpace.enabled = _toggle;
    }

    Beautify beautifySettings = ThumbnailManager.Instance.Cam.GetComponent<Beautify>();
    if (beautifySettings != null)
    {
      beautifySettings.enabled = _toggle;
    }
  }
  #endregion

  #region Configure UI

  /// <summary>
  /// Put the class sprite with the corresponded explanation
  /// </summary>
  void ConfigClass()
  {
    // One-shot until Open clears the flag.
    if (classConfigured) return;
    classConfigured = true;
    string classKey;
    //Heroes show the hero class name
    if (fighterData.type != FighterTypes.HERO)
    {
      // For non-heroes, the key is the unlock group of the fighter's visual prefab. For heroes,
      // the already localized hero class name is used as the key and passed through Get again
      // below.
      classKey = FighterManager.Instance.fighterTypeUnlockTable.SearchFighterUnlock(fighterData.visualPrefab).unlockGroup.ToString();
    }
    else
    {
      classKey = RebornLocalization.Get("HERO_CLASS_NAME");
    }

    classNameLabel.text = RebornLocalization.Get(classKey);
    classNameLabel.ArabicFix();


    // The rank and level label comes from the fighter's meta level.
    rankAndLevelLabel.text = FighterManager.Instance.GetReadableRankAndMetaLevel(fighterData.GetMetaLevel(false));

    classIcon.sprite = FighterManager.Instance.GetClassSprite(fighterData.type);
  }

  /// <summary>
  ///  Uses the stats of the  firstFighterInstantiated to show the gladiator power
  /// </summary>
  void ConfigPower()
  {
    if (powerConfigured) return; // Optimization
    powerConfigured = true;
    // Reads the live instance's stats, so cityFighter must exist, which Open guarantees.
    powerParent.SetActive(true);

    powerLabel.text = cityFighter.GladiatorStats.GetPower(false).ToString();
  }

  /// <summary>
  /// Put the name of the fighter
  /// </summary>
  void ConfigureName()
  {
    if (nameConfigured) return;
    nameConfigured = true;

    // Hero names are passed through localization, while other fighters show their stored name as
    // it is.
    if (fighterData.type != FighterTypes.HERO)
    {
      fighterNameLabel.text = fighterData.name;
    }
    else
    {
      fighterNameLabel.text = RebornLocalization.Get(fighterData.name);
    }

    fighterNameLabel.ArabicFix();
  }

  /// <summary>
  /// Configures the blue area with the principal stats
  /// </summary>
  void ConfigureStats()
  {
    if (statsConfigured) return;
    statsConfigured = true;

    // The template is switched on while cloning so the clones start active, then switched off
    // again so that only the clones show.
    statTemplate.gameObject.SetActive(true);

    fighterStatsDetails = new StatDetail[MAIN_STATS.Length];
    for (int index = 0; index < MAIN_STATS.Length; index++)
    {
      StatDetail createdStatDetail =
        Instantiate(statTemplate, statTemplate.transform.parent);
      fighterStatsDetails[index] = createdStatDetail;
      StatType currentShowingStat = MAIN_STATS[index];
      // Values come from the live instance, so they include the global stat bonuses applied in
      // InstantiateFighter.
      FighterStats.StatEntry realStat = cityFighter.GladiatorStats.GetStat(currentShowingStat);
      Sprite statSprite = realStat.Stat.sprite;
      float statValue = realStat.GetTotalValue();

      //Configure the statDetail
      createdStatDetail.Initialize(statSprite, currentShowingStat, statValue);
    }
    statTemplate.gameObject.SetActive(false);
  }

  /// <summary>
  /// Configures the stars of the gladiator in the user interface.
  /// </summary>
  void ConfigureStars()
  {
    if (starsConfigured) return;
    starsConfigured = true;

    int fighterRarity = (int) fighterData.rarity;

    // Shows every star first, then hides those above the rarity, starting at index 4, which
    // assumes five stars. Rarity 2 hides stars 4 and 3 and keeps 0 to 2, matching the three stars
    // the first part animates.
    for (int index = 0; index < stars.Length; index++)
    {
      stars[index].transform.GetChild(0).gameObject.SetActive(true);
    }

    for (int index = 4; index > fighterRarity; index--)
    {
      stars[index].transform.GetChild(0).gameObject.SetActive(false);
    }
  }
  #endregion

  #region Button Callbacks

  //List of buttons callbacks used in this window
  //These callbacks are setted in the show off state

  /// <summary>
  /// Share gladiator image callback
  /// </summary>
  public void ShareFighterImage()
    {
      // The share runs as a coroutine so the UI can be hidden and the waits can pass before and
      // after the screenshot.
      StartCoroutine(ShareImageCorroutine());
    }

    public IEnumerator ShareImageCorroutine()
    {
      // Hides the skill reveal texts and both show-off buttons, then waits 1 s before sharing the
      // screenshot if NativeShare exists. After another 1 s it logs the share, shows the exit
      // button again and rebuilds the skill reveals.
      NativeShare = gameObject.GetComponent<NativeShare>();

      //Hide all skill reveal texts, bg, progress text, etc
      skillsRevealController.ToggleRevealButtons(false);

      showOffState.shareButton.gameObject.SetActive(false);
      showOffState.exitButton.gameObject.SetActive(false);

      yield return new WaitForSeconds(1f);

      if (NativeShare != null)
      {
        NativeShare.ShareScreenshotWithText("Gladiator Heroes", false);
      }

      yield return new WaitForSeconds(1f);

      EventTracker.Instance.FighterShared();

      //Reactivates all components hidden for the screenshot
      showOffState.exitButton.gameObject.SetActive(true);
      skillsRevealController.Initialize(fighterData);
    }

    #endregion
}

/*
 * Shows challenge progress as a row of helmet icons cloned from a template, with the first N lit
 * white and the rest left in the template colour. Initialize builds the row once, IncreaseProgress
 * flies a temporary copy from a challenge's screen position into the next icon, and ResetProgress
 * flies every lit icon back to a mission and zeroes the count. Copies are placed through the
 * render camera and then the HUD camera. Initialize must run first, since the other methods read
 * the icon array.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public partial class ChallengeProgressUI : MonoBehaviour {

    private void Awake()
    {
        ParticleSystemManager.Instance.CacheParticleSystem(helmetHitParticles, false);
        ParticleSystemManager.Instance.CacheParticleSystem(helmetHitChallengeParticles, false);

        // This colour is the "unlit" colour used by ConfigureIcons and the reset animation.
        originalIconsColor = helmetIconTemplate.color;
    }

    /// <summary>
    /// Only the first call allocates and clones icons. Later calls ignore _maxIcons and just
    /// reapply the lit count, which CheckSize clamps.
    /// </summary>
    public void Initialize(int _maxIcons, int _enabledIcons)
    {
        // create helmets icons
        if (!isSetup)
        {
            helmetsIcons = new Image[_maxIcons];
        }

        enabledIconsCounter = _enabledIcons;

        CheckSize();

        if (isSetup)
        {
            ConfigureIcons(enabledIconsCounter);
            return;
        }

        // The template is active only while cloning, so every clone starts active while the
        // template stays hidden.
        helmetIconTemplate.gameObject.SetActive(true);

        for (int i = 0; i < _maxIcons; i++)
        {
            Image helmetIcon = Instantiate(helmetIconTemplate, helmetIconTemplate.transform.parent);
            helmetsIcons[i] = helmetIcon;
        }

        helmetIconTemplate.gameObject.SetActive(false);

        isSetup = true;

        ConfigureIcons(enabledIconsCounter);
    }

    /// <summary>
    /// With 5 icons and _quantity 2, icons 0 and 1 turn white and icons 2 to 4 get the template
    /// colour. A value of 0 or less dims all of them.
    /// </summary>
    private void ConfigureIcons(int _quantity)
    {
        int helmetsQuantity = helmetsIcons.Length;

        for (int i = 0; i < helmetsQuantity; i++)
        {
            if (i < _quantity)
            {
                helmetsIcons[i].color = Color.white;
            }
            else
            {
                helmetsIcons[i].color = originalIconsColor;
            }
        }
    }

    // '_animationEndCallback' will be invoked when the animation ends.
    public void IncreaseProgress(Action _animationEndCallback, Vector3 _challengePosition)
    {
        enabledIconsCounter++;
        bool updateProgress = CheckSize();

        // If the row is full, no animation plays and the callback runs at once. CheckSize has
        // already pulled the counter back.
        if (!updateProgress)
        {
            _animationEndCallback();
            return;
        }

        Image helmetCopy = CreateHelmetCopyForTravelingAnimation();
        helmetCopy.transform.localPosition = GetHelmetLocalPositionOverChallengeIn3DWorld(helmetCopy, _challengePosition);

        helmetTrail.Clear();
        StartCoroutine(DelayedTrailEnable());

        // A flip of 2 × 0.17s runs alongside a 0.3s rise, ending at 0.34s. After a 0.2s pause, a
        // 0.5s flight ends at 1.04s, where the hit effects fire, and a 1.5× pulse of 2 × 0.14s
        // ends at 1.32s.
        Sequence travelSequence = DOTween.Sequence();
        Vector3 currentScale = helmetCopy.transform.localScale;
        currentScale.x *= -1;
        var w = DOTween.To(() => helmetCopy.transform.localScale,
            x => helmetCopy.transform.localScale = x,
            currentScale, 0.17f).SetEase(Ease.Linear).SetLoops(2, LoopType.Yoyo);
        travelSequence.Append(w);


        // Move helmet copy to target
        float travelAnimationDuration = 0.3f;
        var v =  DOTween.To(() => helmetCopy.transform.localPosition,
            x => helmetCopy.transform.localPosition = x,
            helmetCopy.transform.localPosition + Vector3.up * 200, travelAnimationDuration)
            .SetEase(Ease.OutCirc);
        travelSequence.Join(v);

        travelSequence.AppendInterval(0.2f);
        travelAnimationDuration = 0.5f;
        // Index counter − 1 is the icon just earned. Its world position is captured now, so later
        // movement of the row is not followed.
        Vector3 helmetTargetPosition = helmetsIcons[enabledIconsCounter - 1].transform.position;
        var t = DOTween.To(() => helmetCopy.transform.position,
                x => helmetCopy.transform.position = x,
                helmetTargetPosition, travelAnimationDuration).SetEase(Ease.InSine);
        travelSequence.Append(t);

        // Helmet hit VFX/SFX
        travelSequence.InsertCallback(travelSequence.Duration(), delegate ()
        {
            SoundManager.Instance.Play2DSound(challengeWonHelmetHit, SoundManager.SoundMangerAudiomixers.UINotifications);
            ParticleSystemManager.Instance.Play(helmetHitParticles, helmetCopy.transform.position , false);
        });

        travelAnimationDuration = 0.14f;
        var u = DOTween.To(() => helmetCopy.transform.localScale,
                x => helmetCopy.transform.localScale = x,
                helmetCopy.transform.localScale * 1.5f, travelAnimationDuration)
                .SetLoops(2, LoopType.Yoyo);
        travelSequence.Append(u);

        // Finish
        travelSequence.OnComplete(delegate ()
        {
            // The new icon is lit only here, after the flight.
            _animationEndCallback();
            ConfigureIcons(enabledIconsCounter);

            if (MapHud.Instance != null)
            {
                MapHud.Instance.DeregisterDestroyOnExit(helmetCopy.gameObject);
            }

            Destroy(helmetCopy.gameObject);
        });

        travelSequence.Play();        
    }


    /// <summary>
    /// Returns at once. If the game is exiting after the wait, nothing animates, the count stays,
    /// and the callback is never called.
    /// </summary>
    public void ResetProgress(RandomMapMission _randomMapMission, float _cameraAnimationTime, Action _animationEndCallback)
    {
        StartCoroutine(ResetProgressCoroutine(_randomMapMission, _cameraAnimationTime, _animationEndCallback));
    }

    private IEnumerator ResetProgressCoroutine(RandomMapMission _randomMapMission, float _cameraAnimationTime, Action _animationEndCallback)
    {
        yield return new WaitForSeconds(_cameraAnimationTime);

        if (GameFSM.Instance.IsExitting)
        {
            yield break;
        }

        Sequence resetAnimationSequence = DOTween.Sequence();
        List<Image> helmetCopies = new List<Image>();

        Tweener travelTo = null;

        // Lit icons leave last to first, one 0.2s flight each. With 3 lit, the flights end at
        // 0.2s, 0.4s and 0.6s, and the closing interval finishes at 0.8s. With none lit, only the
        // interval plays.
        for (int i = enabledIconsCounter - 1; i >= 0; i--)
        {
            Image icon = helmetsIcons[i];
            Image helmetCopy = CreateHelmetCopyForTravelingAnimation();
            helmetCopies.Add(helmetCopy);

            Vector3 targetPosition = GetHelmetLocalPositionOverChallengeIn3DWorld(helmetCopy, _randomMapMission.transform.position);
            helmetCopy.transform.position = icon.transform.position;

            float travelAnimationDuration = 0.2f;

            travelTo = DOTween.To(() => helmetCopy.transform.position,
                        x => helmetCopy.transform.position = x,
                        targetPosition, travelAnimationDuration).SetEase(Ease.InSine);
            // Each icon dims when its own copy departs, not when the loop builds it.
            travelTo.OnStart(delegate ()
            {
                icon.color = originalIconsColor;
                ParticleSystemManager.Instance.Emit(helmetHitParticles, icon.transform.position, false);
            });

            travelTo.OnComplete(delegate ()
            {
                // The copy fades over 0.15s and is destroyed after the particles' constant start
                // lifetime.
                ParticleSystem.MainModule particleMainModule = helmetHitParticles.GetComponent<ParticleSystem>().main;

                float duration = particleMainModule.startLifetime.constant;

                // Destroy helmet copy
                Destroy(helmetCopy.gameObject, duration);

                ParticleSystemManager.Instance.Emit(helmetHitParticles, targetPosition, false);
                ParticleSystemManager.Instance.Play(helmetHitChallengeParticles, _randomMapMission.transform.position, false);
                SoundManager.Instance.Play2DSound(newChallengeHelmetHit, SoundManager.SoundMangerAudiomixers.UINotifications);

                DOTween.ToAlpha(
                () => helmetCopy.color,
                x => helmetCopy.color = x,
                0f, 0.15f);
            });

            resetAnimationSequence.Append(travelTo);
        }

            resetAnimationSequence.AppendInterval(0.2f);
            resetAnimationSequence.Play();

            resetAnimationSequence.OnComplete(delegate () {            
                _animationEndCallback();

                // Destroy helmet copies
                foreach (Image helmetCopy in helmetCopies)
                {
                    // Copies that a delayed Destroy has already removed compare equal to null
                    // under Unity's equality and are skipped.
                    if (helmetCopy == null)
                    {
                        continue;
                    }

                    Destroy(helmetCopy.gameObject);
                }
            });           
        

        // This runs right after the sequence is built, so the count is zero while the animation
        // still plays.
        enabledIconsCounter = 0;
    }

    /// <summary>
    /// With 5 icons, a counter of 6 becomes 4 and the method returns false.
    /// </summary>
    private bool CheckSize()
    {
        bool update;
        if (enabledIconsCounter <= helmetsIcons.Length)
        {
            update = true;
        }
        else
        {
            enabledIconsCounter = helmetsIcons.Length - 1;
            update = false;
        }

        return update;
    }

    private Image CreateHelmetCopyForTravelingAnimation()
    {
        Image helmetCopy = Instantiate(helmetIconTemplate);

        if(MapHud.Instance != null)
        {
            MapHud.Instance.RegisterDestroyOnExit(helmetCopy.gameObject);
        }

        helmetCopy.gameObject.SetActive(true);
        helmetCopy.color = Color.white;

        // Add Helmet trail to helmet copy
        GameObject trail = Instantiate(helmetTravelParticles, helmetCopy.transform);
        trail.transform.localPosition = Vector3.zero + Vector3.forward * 0.2f;
        helmetTrail = trail.GetComponent<TrailRenderer>();
        // helmetTrail holds only the newest copy's trail. Autodestruct starts off and is turned on
        // by DelayedTrailEnable.
        helmetTrail.autodestruct = false;

        return helmetCopy;
    }

    /// <summary>
    /// Projects a world point to the screen with the render camera, then back through the HUD
    /// camera, with z flattened to 0. If either camera is missing, it returns zero and leaves the
    /// parent unchanged.
    /// </summary>
    private Vector3 GetHelmetLocalPositionOverChallengeIn3DWorld(Image _helmet, Vector3 _position)
    {
        Camera camera = ScreenResolutionChanger.RtCamera;

        Camera cam = GameObject.FindGameObjectWithTag("HudCamera").GetComponent<Canvas>().worldCamera;

        if (camera == null || cam == null)
        {
            return Vector3.zero;
        }

        _helmet.transform.SetParent(cam.transform.parent, false);

        Vector3 screenPos = camera.WorldToScreenPoint(_position);
        Vector3 finalPos = cam.ScreenToWorldPoint(screenPos);

        finalPos.z = 0;

        return finalPos;
    }

    // The trail for the animation was activated too soon so a coroutine with a delay was necessary.
    IEnumerator DelayedTrailEnable()
    {
        // Acts on whatever trail helmetTrail holds after the wait.
        yield return new WaitForSeconds(0.1f);

        if (helmetTrail != null)
        {
            helmetTrail.autodestruct = true;
        }
    }
}

/*
 * Runs a clickable chest. It stays locked until its landing animation reports hitting the ground,
 * world-map mode starts it unlocked, or ToggleCanBeOpened sets the flag. A click then raises a
 * clicked event and may open it, or raises a can't-be-opened event. Open starts the animation,
 * hides the configured objects, plays a sound and disables the collider; the particles, plane and
 * OnChestOpened wait until the animation notifier reports the opening moment. ResetChest undoes
 * Open, so OpenAgain can replay it.
 */
using DG.Tweening;
using UnityEngine;

public partial class ChestController : MonoBehaviour
{
    /// <summary>
    /// Every chest event passes the chest that raised it.
    /// </summary>
    public delegate void ChestEventHandler(ChestController _chest);

    /// <summary>
    /// Whether the chest is already open.
    /// </summary>
    public bool IsAlreadyOpen { get; private set; }

    /// <summary>
    /// Check if the chest is currently playing the open animation.
    /// </summary>
    public bool IsOpening { get; private set; }

    public event ChestEventHandler OnChestOpened;
    public event ChestEventHandler OnChestCantBeOpened;
    public event ChestEventHandler OnChestCkicled;
    public event ChestEventHandler OnChestHitGround;
    public event ChestEventHandler OnChestShake;
    public Animator Animator { get; private set; }
    public bool ReadyToBeOpened { get; private set; }

    private void Awake()
    {
        button = GetComponent<RebornButton>();

        if (plane != null)
        {
            plane.SetActive(false);
        }

        if (null != openChestparticles)
        {
            openChestparticles.SetActive(false);
        }

        Animator = GetComponentInChildren<Animator>();


        // In world-map mode no landing is needed; the idle animation starts at a random normalized
        // time, so chests placed together do not move in sync.
        if (worldMapMode)
        {
            ReadyToBeOpened = true;

            if (Animator != null && !string.IsNullOrEmpty(idleAnimationName))
            {
                PlayIdleRandomly();
                Animator.SetBool("enableWait", true);
            }
        }
    }

    /// <summary>
    /// Button is fetched in Awake, which runs before OnEnable, so it is set here; animationNotifier
    /// must already be assigned.
    /// </summary>
    private void OnEnable()
    {
        animationNotifier.OnHitGround += HandleOnHit;
        animationNotifier.OnIdleMove += HandleOnIdleMove;
        animationNotifier.OnChestOpened += HandleOpenChestEvent;
        animationNotifier.OnChestShake += HandleChestShake;
        button.OnClickEvent += HandleOnClick;
    }

    private void OnDisable()
    {
        animationNotifier.OnHitGround -= HandleOnHit;
        animationNotifier.OnIdleMove -= HandleOnIdleMove;
        animationNotifier.OnChestOpened -= HandleOpenChestEvent;
        animationNotifier.OnChestShake -= HandleChestShake;
        button.OnClickEvent -= HandleOnClick;
    }

    private void HandleOnHit()
    {
        // The hit sound is skipped within 1.75 seconds of a scene load, but the particles, the
        // ready flag and OnChestHitGround still happen.
        if (!muteChestSound && SceneLoader.TimeSinceLastSceneLoad > 1.75f)
        {
            SoundManager.Instance.Play2DSound(hitSound, SoundManager.SoundMangerAudiomixers.BuildingsMusic);
        }
        ParticleSystemManager.Instance.Emit(hitParticles, transform.position, true);
        ReadyToBeOpened = true;
        if (OnChestHitGround != null)
        {
            OnChestHitGround(this);
        }
    }


    private void HandleOnIdleMove()
    {
        if (muteChestSound) return;
        if (mixerToOutputSound == SoundManager.SoundMangerAudiomixers.BuildingsMusic)
            SoundManager.Instance.Play2DSound(idleSound, mixerToOutputSound);
        else
            SoundManager.Instance.Play3DSound(idleSound, transform.position, mixerToOutputSound);
    }

    /// <summary>
    /// Handles the click on the chest.
    /// </summary>
    /// <param name="_sender">Sender.</param>
    public void HandleOnClick(GameObject _sender)
    {
        // Order of checks: a locked chest raises OnChestCantBeOpened, an opened one ignores the
        // click, and a ready, closed one goes on.
        if (ReadyToBeOpened)
        {
            if (IsAlreadyOpen)
            {
                return;
            }

            // Without an Animator a ready click does nothing: no clicked event and no opening.
            if (Animator != null)
            {
                if (OnChestCkicled != null)
                    OnChestCkicled(this);

                // With openAutomatically off, the chest opens only when something else calls Open,
                // such as a listener of OnChestCkicled.
                if (openAutomatically && !IsAlreadyOpen)
                {
                    Open();
                }
            }
            return;
        }

        if (OnChestCantBeOpened != null)
            OnChestCantBeOpened(this);
    }

    private void HandleChestShake()
    {
        if (OnChestShake != null) OnChestShake(this);
    }



    public void Open()
    {
        // IsAlreadyOpen is set as soon as Open runs, while IsOpening stays true until
        // HandleOpenChestEvent, so a second call during the animation returns here.
        if (IsAlreadyOpen)
        {
            return;
        }

        IsOpening = true;

        Animator.SetTrigger("Open");

        var disablingGameobjects = disableWhenOpen;

        for (var i = 0; i < disablingGameobjects.Length; i++)
        {
            var disGameObject = disablingGameobjects[i];
            disGameObject.gameObject.SetActive(false);
        }

        if (!muteChestSound)
        {
            if (mixerToOutputSound == SoundManager.SoundMangerAudiomixers.BuildingsMusic)
            {
                SoundManager.Instance.Play2DSound(openSound, mixerToOutputSound);
            }
            else
            {
                SoundManager.Instance.Play3DSound(openSound, transform.position, Random.Range(0.9f, 1.1f));
            }
        }

        // The collider stays off until ResetChest turns it back on.
        GetComponent<Collider> ().enabled = false;
        IsAlreadyOpen = true;
    }

    public void OpenAgain()
    {
        ResetChest();
        Open();
    }

    /// <summary>
    /// Only an opened chest shakes; the animation then reports back through HandleChestShake, which
    /// raises OnChestShake.
    /// </summary>
    public void Shake()
    {
        if (!IsAlreadyOpen)
            return;

        Animator.SetTrigger("Shake");
    }

    /// <summary>
    /// Called by the animation notifier at the opening moment; IsOpening is cleared last, so
    /// OnChestOpened listeners still see it true.
    /// </summary>
    private void HandleOpenChestEvent()
    {
        openChestparticles.gameObject.SetActive(true);
        openChestparticles.GetComponent<ParticleSystem>().Play();

        if (plane != null)
        {
            plane.SetActive(true);
        }

        if (OnChestOpened != null)
        {
            OnChestOpened(this);
        }
        IsOpening = false;
    }

    /// <summary>
    /// Sets whether the chest can be opened.
    /// </summary>
    /// <param name="_toggle">If set to <c>true</c> the chest can be opened.</param>
    public void ToggleCanBeOpened(bool _toggle)
    {
        ReadyToBeOpened = _toggle;
    }

    public void PlayIdleRandomly()
    {
        var random = Random.Range(0.0f, 1.0f);
        Animator.Play(idleAnimationName, 0, random);
    }


    /// <summary>
    /// Re-shows the hidden objects and turns the collider back on, then Rebind resets the Animator
    /// so idle plays from its start; ReadyToBeOpened, IsOpening and the plane are left as they
    /// were.
    /// </summary>
    public void ResetChest()
    {
        var disGameobejcts = disableWhenOpen;
        IsAlreadyOpen = false;

        for (var i = 0; i < disGameobejcts.Length; i++)
        {
            var disGameobject = disGameobejcts[i];
            disGameobject.gameObject.SetActive(true);
        }

        GetComponent<Collider> ().enabled = true;
        openChestparticles.gameObject.SetActive(false);
        Animator.Rebind();
        Animator.Play(idleAnimationName);
    }

    /// <summary>
    /// Mute covers the hit, idle and open sounds; particles and events are unaffected.
    /// </summary>
    public void SetChestOnMute(bool mute = true)
    {
        muteChestSound = mute;
    }
}

/*
 * Places a team-coloured banner fighter on the hex grid that stays until it receives its first
 * attack. Every initialized banner joins a static player or enemy list, which other code reads by
 * side or by hex through the static methods and empties with ClearBanners. Initialization runs
 * either from an explicit Initialize call or, failing that, from Start. It sets up the HUD marker,
 * colour, tag, layer and passive area skill, then after 0.3 s plays landing effects and starts the
 * marker fade in Update. Any hit raises Destroyed, unregisters the banner through Clean, and sinks
 * the object before destroying it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Settworks.Hexagons;
using UnityEngine;

public class TargetBanner : MonoBehaviour
{
    [SerializeField] private Renderer m_bannerRenderer;
    [SerializeField] private Color m_colorForPlayer;
    [SerializeField] private Color m_colorForEnemy;
    [SerializeField] private bool m_isPlayer;

    [Header("VFX")]
    [SerializeField] private ParticleSystem m_globeAreaParticles;
    [SerializeField] private ParticleSystem m_bannerTouchGroundParticles;
    [SerializeField] private ParticleSystem m_bannerDestroyedParticles;

    [Header("SFX")]
    [SerializeField] private AudioClip m_bannerDestroyedSound;
    [SerializeField] private AudioClip m_bannerTouchGroundSound;

    [Header("Area")]
    [SerializeField] private PassiveSkillSO m_areaSkillForAllies;

    /// <summary>
    /// Raised on the first attack received, before Clean runs, so handlers still find the banner in
    /// its side list.
    /// </summary>
    public static event Action<TargetBanner> Destroyed;

    /// <summary>
    /// Shared by every instance. Entries are added in Initialize and removed in Clean, so a banner
    /// that never initialized or was already cleaned is absent.
    /// </summary>
    private static List<TargetBanner> m_enemyBanners = new List<TargetBanner>();
    private static List<TargetBanner> m_playerBanners = new List<TargetBanner>();

    private AbstractFighter m_fighter;
    public AbstractFighter Fighter => m_fighter;
    private Animator m_animator;
    private Tweener m_moveUndergroundTween;
    private MaterialPropertyBlock m_propertyBlock;
    private Coroutine m_DelayedPlayFxCoroutine;
    private FighterWorldMarker m_marker;
    private bool m_fadeInAndOut;
    private bool m_initialized;
    private float m_alphaValue;
    /// <summary>
    /// Seconds elapsed in the marker fade. It is never reset, so the fade runs only once per
    /// banner.
    /// </summary>
    private float timeCounter;

    public static List<TargetBanner> GetBanners(bool isPlayer)
    {
        return (isPlayer) ? m_playerBanners : m_enemyBanners;
    }

    public static bool IsPositionOccupied(HexCoord location)
    {
        return IsPositionOccupied(location, m_playerBanners) || IsPositionOccupied(location, m_enemyBanners);
    }

    public static void ClearBanners()
    {
        m_playerBanners.Clear();
        m_enemyBanners.Clear();
    }

    private static bool IsPositionOccupied(HexCoord location, List<TargetBanner> banners)
    {
        // True when any banner's fighter stands exactly on the given hex.
        return banners.Any(banner => banner.GetPoint() == location);
    }

#region Unity Lifecycle

    private void Awake()
    {
        m_fighter = GetComponent<AbstractFighter>();
        m_animator = GetComponentInChildren<Animator>();
        m_fighter.OnAttackReceived += OnAttackReceived;
        ParticleSystemManager.Instance.CacheParticleSystem(m_bannerTouchGroundParticles.gameObject);
    }

    private void OnDestroy()
    {
        Clean();
    }

    private void Start()
    {
        // Skips when a spawner has already called Initialize. Otherwise the side comes from the
        // object's tag and the skill level is 0.
        if (m_initialized) return;
        Initialize(0, gameObject.CompareTag("Player"));
    }

    private void Update()
    {
        // Set by DelayedBannerHitGround and cleared below once the 0.6 s fade ends.
        if (!m_fadeInAndOut) return;

        var fadeInTime = .3f;
        // Opacity rises from 0 to 1 over the first 0.3 s, then falls back. For example, at
        // timeCounter 0.45 the fade-out lerp is 0.5, giving alpha 0.5. Mathf.Lerp clamps its
        // fraction, so alpha stays within 0 to 1.
        if (timeCounter < fadeInTime)
        {
            m_alphaValue = Mathf.Lerp(0f, 1f, timeCounter / fadeInTime);
        }
        else
        {
            var fadeOutLerp = Mathf.Lerp(0f, 1f, ((timeCounter - fadeInTime) / fadeInTime));
            m_alphaValue = 1 - fadeOutLerp;
        }

        m_marker.SetOpacity(m_alphaValue);
        
        timeCounter += Time.deltaTime;
        // Forces exactly zero at the end, since the alpha on the last frame depends on frame
        // timing.
        if (timeCounter >= .6f)
        {
            m_marker.SetOpacity(0f);
            m_fadeInAndOut = false;
        }
    }

#endregion

#region Public Methods

    private void OnAttackReceived(AbstractFighter _other, AttackTypes _attacktype, float _totaldamage)
    {
        // Any attack destroys the banner, whatever its damage or attack type.
        Destroyed?.Invoke(this);

        //play banner destroyed particle and sound
        ParticleSystemManager.Instance.Play(m_bannerDestroyedParticles.gameObject, transform.position + Vector3.up * .6f);
        SoundManager.Instance.Play3DSound(m_bannerDestroyedSound, transform.position);

        //play banner destroyed animations
        m_animator.SetTrigger("Destroy");

        // Clean runs before the sink tween is created, so its Kill call cannot cancel the new
        // tween. It also unsubscribes, so later hits are ignored.
        Clean();
    
        // Waits 0.8 s while the Destroy animation plays, sinks 2 units over 0.6 s, then destroys
        // the object 1 s later. OnDestroy then calls Clean again, where removing from the list
        // again finds nothing.
        m_moveUndergroundTween = transform.DOMove(transform.position + (Vector3.down * 2f), .6f).SetDelay(.8f).OnComplete(() =>
        {
            Destroy(gameObject, 1f);
        });
    }
    
    public void Initialize(int skillLevel, bool isPlayer)
    {
        // Prevents a second call, such as Start after an explicit Initialize, from registering the
        // banner twice.
        if (m_initialized) return;

        m_initialized = true;
        Fighter.InitializeAsBanner(CombatManager.Instance.Grid);
        ParticleSystemManager.Instance.CacheParticleSystem(m_bannerDestroyedParticles.gameObject);

        var combatHud = CombatManager.Instance.GetCombatHud();
        // The marker gets a 2-unit area but zero opacity, and its default marker is hidden, so it
        // only becomes visible through the fade in Update.
        m_marker = combatHud.GetFighterMarker(m_fighter, true);
        m_marker.SetCustomManagement();
        m_marker.SetArea(2f, FighterWorldMarker.ColorScheme.NoChange);
        m_marker.SetOpacity(0f);
        m_marker.ToggleDefaultMarker(false);

        m_isPlayer = isPlayer;
        
        // A property block colours this renderer without changing the shared material.
        m_propertyBlock = new MaterialPropertyBlock();
        if (m_isPlayer)
        {
            m_propertyBlock.SetColor("_Color", m_colorForPlayer);

            gameObject.tag = "Player";
            gameObject.layer = LayerMask.NameToLayer("Player");

            m_isPlayer = true;
            m_playerBanners.Add(this);

            // Named from the list size after adding, so the third player banner becomes
            // "TargetBanner 3".
            name = $"{GetType()} {m_playerBanners.Count}";
        }
        else
        {
            m_propertyBlock.SetColor("_Color", m_colorForEnemy);

            gameObject.tag = "Enemy";
            gameObject.layer = LayerMask.NameToLayer("Enemy");

            m_isPlayer = false;
            m_enemyBanners.Add(this);

            name = $"{GetType()} {m_enemyBanners.Count}";
        }

        m_bannerRenderer.SetPropertyBlock(m_propertyBlock);

        // Attaches the allies' passive area skill at the given level, with this banner's fighter
        // as its source.
        PassiveAreaActionHelper.CreatePassiveAreaActionHelper(m_fighter, m_areaSkillForAllies, skillLevel);
        
        // Start banner hit ground fx
        m_DelayedPlayFxCoroutine = StartCoroutine(DelayedBannerHitGround(.3f));
    }

    /// <summary>
    /// The delay lets the banner settle before the landing particles, sound and marker fade start.
    /// Clean stops this coroutine if the banner is hit first.
    /// </summary>
    IEnumerator DelayedBannerHitGround(float delay)
    {
        yield return new WaitForSeconds(delay);
        
        m_fadeInAndOut = true;
        ParticleSystemManager.Instance.Play(m_bannerTouchGroundParticles.gameObject, transform.position);
        SoundManager.Instance.Play3DSound(m_bannerTouchGroundSound, transform.position);
    }

    public PassiveSkillSO GetBannerAreaBoostSkill()
    {
        return m_areaSkillForAllies;
    }

#endregion

#region Internal Methods

    private void Clean()
    {
        if (m_fighter != null)
        {
            m_fighter.OnAttackReceived -= OnAttackReceived;
        }
        
        // m_isPlayer chooses the list. Before Initialize runs, this is the serialized value.
        if (m_isPlayer)
            m_playerBanners.Remove(this);
        else
            m_enemyBanners.Remove(this);

        if (CombatManager.Instance != null)
        {
            // for the case that the banner is destroyed because the battle is ended
            // and CombatManager destroys all fighters.
            CombatManager.Instance.GetCombatHud().RemoveMarker(m_fighter);
        }

        m_moveUndergroundTween?.Kill();
        
        if(m_DelayedPlayFxCoroutine != null)
            StopCoroutine(m_DelayedPlayFxCoroutine);
    }

    /// <summary>
    /// The banner's hex comes from its fighter, and the occupancy checks above rely on it.
    /// </summary>
    public HexCoord GetPoint() => m_fighter.GetPoint();

#endregion
}

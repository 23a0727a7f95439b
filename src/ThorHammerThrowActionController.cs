/*
 * Runs a hammer-throw skill for a fighter. At start it hides the fighter's own weapon, spawns a
 * throwable hammer in the right-weapon anchor, and uses the hex distance to the target to pick
 * melee or thrown mode. In melee mode it runs a nested default hit action and applies the skill
 * damage when that ends. In thrown mode it scales the animation speed to fit the flight time,
 * releases the hammer on the animation's skill-hit notification, and damages enemies the hammer
 * reports hitting. When the hammer is caught or the melee hit ends, a short coroutine calls
 * EndAction, which restores the weapon, destroys the hammer and unsubscribes the death handlers.
 */
using System.Collections;
using System.Collections.Generic;
using Settworks.Hexagons;
using UnityEngine;

public partial class ThorHammerThrowActionController : ActionController
{
    /// <summary>
    /// Aim point offset, so the hammer flies 2 units above the target's feet.
    /// </summary>
    private static readonly Vector3 ENEMY_POSITION_VERTICAL_OFFSET;
    [SerializeField] private ThrowableHammer m_hammerPrefab;
    [SerializeField] private GameObject m_lightningParticles;
    [SerializeField] private AudioClip m_throwSound;
    [SerializeField] private AudioClip m_hitSound;
    [SerializeField] private AudioClip m_grabSound;
    [SerializeField] private float m_minTimeFlying = 0.5f;
    [SerializeField] private float m_maxTimeFlying = 1f;
    [SerializeField] private float m_referenceTimeFlying = 1f;
    [SerializeField] private float m_healthUmbralForAIWhenOneEnemy = 0.3f;
    private readonly int m_animatorSpeedModifierHash = Animator.StringToHash("speedModifier");
    /// <summary>
    /// Enemies already damaged during this action; checked before any damage so a repeated hit
    /// report does nothing.
    /// </summary>
    private readonly System.Collections.Generic.List<AbstractFighter> m_attackedEnemies = new System.Collections.Generic.List<AbstractFighter>();
    private ThrowableHammer m_hammerInstance;
    private WeaponFXController m_hammerFXController;
    private GameObject m_fighterOriginalWeapon;
    private Transform m_weaponAnchor;
    private HitActionController m_meleeAttackAction;
    /// <summary>
    /// Kept so EndAction can stop a pending delayed end that has not fired yet.
    /// </summary>
    private Coroutine delayedEndCoroutine;
    private float m_flyingTime;
    private bool m_meleeMode;
    private bool canBeInterrupted;

    static ThorHammerThrowActionController()
    {
        ENEMY_POSITION_VERTICAL_OFFSET = new Vector3(0f, 2f, 0f);
    }

    public override void StartExecutingAction(System.Action _callback = null)
    {
        base.StartExecutingAction(_callback);

        var fighterEquipment = Executer.GetComponent<FighterEquipment>();
        m_weaponAnchor = fighterEquipment.GetItemAnchor(SlotType.RightWeapon);
        ToggleFighterWeapon(false);
        m_hammerInstance = InstantiateAndPlaceHammer(m_hammerPrefab);
        
        // Cache lightning particles
        ParticleSystemManager.Instance.CacheParticleSystem(m_lightningParticles, false);

        // Hex steps between the two fighters; 1 means adjacent, which switches to melee mode.
        int distance = HexCoord.Distance(Executer.GetPoint(), Target.GetPoint());

        if (distance == 1)
        {
            m_meleeMode = true;
        }

        // Calculate weapon speed
        Vector3 distanceBetweenFighters = Executer.transform.position - Target.transform.position;
        float distanceMagnitude = distanceBetweenFighters.magnitude;
        // World distance is mapped onto 0..1 over 16 units. With the default 0.5 and 1, a distance
        // of 8 gives t = 0.5 and a flight time of 0.75 s. At 16 units or more, it gives the full 1
        // s.
        float distanceT = Mathf.Clamp(distanceMagnitude / 16f, 0f, 1f);
        m_flyingTime = Mathf.Lerp(m_minTimeFlying, m_maxTimeFlying, distanceT);

        PlayActionAnim();
        
        // Both handlers are removed again in EndAction.
        Executer.MyLifeModule.OnKill += OnExecuterKilled;
        CombatManager.Instance.OnLastDeathState += OnLastDeath;

        canBeInterrupted = true;
    }

    protected override void EndAction()
    {
        // Death, last-death and the delayed coroutine can all call this, so the guard lets only
        // the first call do the cleanup.
        if (hasFinished)
        {
            return;
        }

        // Undoes the speed scaling set for the throw animation.
        Executer.MyAnimator.SetFloat(m_animatorSpeedModifierHash, 1f);
        
        if (delayedEndCoroutine != null)
        {
            StopCoroutine(delayedEndCoroutine);
        }
        
        ToggleFighterWeapon(true);

        if (m_hammerInstance != null)
        {
            Destroy(m_hammerInstance.gameObject);
        }
        
        Executer.MyLifeModule.OnKill -= OnExecuterKilled;
        CombatManager.Instance.OnLastDeathState -= OnLastDeath;

        // Cancel melee action if it's still running
        if (m_meleeAttackAction != null && !m_meleeAttackAction.HasFinished())
        {
            m_meleeAttackAction.CancelAction();
        }
        
        base.EndAction();
    }

    protected override void PlayActionAnim(bool _playDefault = false)
    {
        if (m_meleeMode)
        {
            m_meleeAttackAction = ActionController.CreateNewActionController<HitActionController>(Executer.fightingState.defaultHitAction, 0, Executer, Target);

            m_meleeAttackAction.StartExecutingAction(OnMeleeHitActionFinished);
        }
        else
        {
            // Example: reference 1 s with a 0.5 s flight gives a speed of 2, so the throw
            // animation plays twice as fast.
            float floatParam = m_referenceTimeFlying / m_flyingTime;

            Executer.MyAnimator.SetFloat(m_animatorSpeedModifierHash, floatParam);

            AnimationNotifier notifier = Executer.GetComponent<AnimationNotifier>();
            // The hammer stays in the hand until the animation fires its skill-hit event, which
            // calls ThrowHammer.
            notifier.RegistreSkillHitCallback(ThrowHammer);

            base.PlayActionAnim();
        }
    }

    private void ThrowHammer()
    {
        // Unity's overloaded equality makes this true once the component is destroyed, so a late
        // animation callback does nothing.
        if (this == null) return;

        // Unparents the hammer so it moves in world space, apart from the fighter's hand.
        m_hammerInstance.transform.parent = null;

        // The hammer spins 3 times unless the flight time is exactly the minimum, which happens
        // when the clamped distance factor is 0.
        int totalLoops = (m_flyingTime == m_minTimeFlying) ? 0 : 3;

        Vector3 hammerReturnPosition = Vector2.zero;
        Quaternion hammerReturnRotation = Quaternion.identity;
        GetHammerReturnPositionAndRotation(out hammerReturnPosition, out hammerReturnRotation);

        Vector3 hitPosition = Target.transform.position + ENEMY_POSITION_VERTICAL_OFFSET;
        
        // The hammer reports hits and reached positions back through the two callbacks.
        m_hammerInstance.Throw(Executer, hitPosition, m_weaponAnchor, hammerReturnPosition, hammerReturnRotation, m_flyingTime, totalLoops, HammerPositionReachedCallback, EnemyHitCallback);
        SoundManager.Instance.Play3DSound(m_throwSound, m_weaponAnchor.transform.position);

        m_hammerFXController.ToggleColor(true);

        canBeInterrupted = false;
    }

    void EnemyHitCallback(AbstractFighter enemy)
    {
        if (m_attackedEnemies.Contains(enemy)) return;
        
        Vector3 spawnPosition = enemy.transform.position;
        // Enemies whose position is above 0.5 are skipped before being recorded, so a later hit
        // report can still damage them.
        if (spawnPosition.y > 0.5f) return;

        m_attackedEnemies.Add(enemy);

        // The skill's configured value acts as the damage modifier.
        float damageModifier = Action.value;
        float damage = enemy.CalculateDamage(Executer, AttackTypes.SKILL, false, damageModifier);
        bool interrupted = enemy.CanBeInterrupted();

        enemy.ApplyDamage(Executer, AttackTypes.SKILL, damage, false, interrupted);
        
        SoundManager.Instance.Play3DSound(m_hitSound, m_weaponAnchor.transform.position);

        PlayThunderEffect(enemy.transform.position);
    }

    void OnMeleeHitActionFinished()
    {
        // Melee damage goes through the same path as a thrown hit, so the once-per-enemy check,
        // hit sound and thunder all apply.
        EnemyHitCallback(Target);
        delayedEndCoroutine = StartCoroutine(DelayedEndAction());
    }

    void HammerPositionReachedCallback(Vector3 hammerPosition, bool finalPosition)
    {
        if (this == null) return;
        
        // Positions along the way are ignored. Only the final return snaps the hammer back into
        // the hand and starts the delayed end.
        if (finalPosition)
        {
            m_hammerInstance.transform.position = m_weaponAnchor.transform.position;
            m_hammerInstance.transform.parent = m_weaponAnchor;

            m_hammerInstance.RotateToIdentity();
            
            SoundManager.Instance.Play3DSound(m_grabSound, m_weaponAnchor.transform.position);

            m_hammerFXController.ToggleColor(false);

            delayedEndCoroutine = StartCoroutine(DelayedEndAction());
        }
    }

    IEnumerator DelayedEndAction()
    {
        // The fighter keeps the caught pose for 0.35 s before the action ends.
        yield return new WaitForSeconds(0.35f);

        EndAction();
    }

    ThrowableHammer InstantiateAndPlaceHammer(ThrowableHammer hammerPrefab)
    {
        ThrowableHammer hammerInstance = Instantiate(hammerPrefab, Executer.MyTransform.position, Quaternion.identity);

        // The anchor's first child is the fighter's own weapon, which is hidden while the hammer
        // is shown.
        Renderer weaponProxyRenderer = m_weaponAnchor.GetChild(0).GetComponent<Renderer>();
        weaponProxyRenderer.enabled = false;

        // SetParent adds the hammer as the last child, so index 0 still points to the fighter's
        // weapon when ToggleFighterWeapon runs later.
        hammerInstance.transform.SetParent(m_weaponAnchor, false);
        hammerInstance.transform.localPosition = Vector3.zero;
        hammerInstance.transform.localRotation = Quaternion.identity;

        hammerInstance.GetComponent<Weapon>().Initialize(Executer.AnimationNotifier);

        m_hammerFXController = hammerInstance.GetComponent<WeaponFXController>();

        return hammerInstance;
    }

    public override int EvaluateWeightForAI(AbstractFighter _executer, AbstractFighter _target, AbstractFighter _triggerTarget, Vector3 _position, ActiveSkillSO _activeSkill, SkillAIEvaluationTrigger _trigger)
    {
        int weight = int.MinValue;

        HexCoord executerPoint = _executer.GetPoint();
        HexCoord targetPoint = _target.GetPoint();
        
        List<AbstractFighter> enemiesInHammerPath = new List<AbstractFighter>();
        // The target is added up front and the line's other enemies after it, so a lone target
        // counts once.
        enemiesInHammerPath.Add(_target);

        IEnumerable<HexCoord> boardPath = HexKit.Line(executerPoint, targetPoint, true);
        GFFGrid grid = CombatManager.Instance.Grid;

        foreach (HexCoord coord in boardPath)
        {
            GFFGridCell cell = grid.GetCell(coord);
            // Any fighter that the cell returns for the executer's opposing side is counted as a
            // further enemy hit by the throw.
            AbstractFighter enemy = cell.GetFighterIfAny(!_executer.IsPlayer, _target);

            if (enemy != null)
            {
                enemiesInHammerPath.Add(enemy);
            }
        }

        if (enemiesInHammerPath.Count == 1)
        {
            AbstractFighter target = enemiesInHammerPath[0];
            // With the default 0.3 threshold, a lone target at 0.2 scores 1 and one at 0.5 scores
            // 0.
            weight = (target.MyLifeModule.GetPercentage() < m_healthUmbralForAIWhenOneEnemy) ? 1 : 0;
        }
        else if (enemiesInHammerPath.Count > 1)
        {
            // Two or more enemies on the line always rank above a lone target.
            weight = 2;
        }

        return weight;
    }

    void ToggleFighterWeapon(bool toggle)
    {
        // Assumes the anchor has at least one child. That first child is the fighter's original
        // weapon.
        Transform fighterWeaponTransform = m_weaponAnchor.GetChild(0);

        if (fighterWeaponTransform != null)
        {
            m_fighterOriginalWeapon = fighterWeaponTransform.gameObject;

            Renderer renderer = m_fighterOriginalWeapon.GetComponent<Renderer>();

            if (renderer != null)
            {
                renderer.enabled = toggle;
            }
        }
    }

    void PlayThunderEffect(Vector3 position)
    {
        ParticleSystemManager.Instance.Emit(m_lightningParticles, position, false);
    }

    /// <summary>
    /// Reads where the hand will be at 70% of the current animation state. It jumps the animator to
    /// that point, forces an update, reads the anchor's position and rotation, then restores the
    /// original time with a second update so the visible pose is unchanged.
    /// </summary>
    void GetHammerReturnPositionAndRotation(out Vector3 positionToReturn, out Quaternion finalRotation)
    {
        AnimatorStateInfo animatorStateInfo = Executer.MyAnimator.GetCurrentAnimatorStateInfo(0);

        float normalizedTime = animatorStateInfo.normalizedTime;

        Executer.MyAnimator.Play(animatorStateInfo.shortNameHash, 0, 0.7F);
        Executer.MyAnimator.Update(0F);

        positionToReturn = m_weaponAnchor.position;
        finalRotation = m_weaponAnchor.rotation;

        Executer.MyAnimator.Play(animatorStateInfo.shortNameHash, 0, normalizedTime);
        Executer.MyAnimator.Update(0F);
    }

    /// <summary>
    /// Ends the action if the executer dies mid-throw. The hasFinished guard in EndAction makes
    /// repeated calls harmless.
    /// </summary>
    void OnExecuterKilled(GameObject source)
    {
        EndAction();
    }

    /// <summary>
    /// Combat is ending, so the action is torn down right away.
    /// </summary>
    void OnLastDeath(bool _gameOver, bool _surrender, bool _thereAreMoreRounds)
    {
        EndAction();
    }
}

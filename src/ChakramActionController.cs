/*
 * Runs a chakram-throw skill. On start it hides the fighter's left-hand weapon, parents a new
 * chakram to that weapon anchor, gathers enemies within the skill's hex area, and builds a
 * waypoint list that begins at the target. When the animation's hit event fires, ThrowChakram
 * detaches the chakram. It finds a return point by sampling the animation, scales flight time by
 * path length, and sets the animation speed to match. Each waypoint that holds an enemy deals
 * damage to it. The final position reattaches the chakram, and the action ends 0.2 seconds later,
 * or at once if the executer is killed.
 */
using Settworks.Hexagons;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public partial class ChakramActionController : ActionController
{
    [SerializeField] private ThrowableChakram m_chakramPrefab;
    [SerializeField] private GameObject m_chakramReturnGrabParticles;
    [SerializeField] private AudioClip m_throwSound;
    [SerializeField] private AudioClip m_hitSound;
    [SerializeField] private AudioClip m_grabSound;
    /// <summary>
    /// Multiplier applied only when the reported positionIndex is greater than 1; at the default of
    /// 1 it leaves the damage unchanged.
    /// </summary>
    [SerializeField] private float m_damageReductionAfterFirstHit = 1f;
    /// <summary>
    /// In AI evaluation, an enemy in range whose life percentage is below this value raises the
    /// weight from 1 to 2 when one or two enemies are in range.
    /// </summary>
    [SerializeField] private float m_enemyHealthUmbralForAI = 0.3f;
    /// <summary>
    /// Caps the extra enemies after the main target, so the path has at most this many plus one
    /// waypoints.
    /// </summary>
    [SerializeField] private int m_maxTargetsLimit = 3;
    [SerializeField] private float m_minFlyingTime = 0.5f;
    [SerializeField] private float m_maxFlyingTime = 2f;
    /// <summary>
    /// With the reference distance, this sets the base rate: flight time = total distance * 1 / 5,
    /// so 7.5 m gives 1.5 s and 12 m gives 2.4 s, clamped to 2.
    /// </summary>
    [SerializeField] private float m_referenceTimeFlying = 1f;
    [SerializeField] private float m_referenceDistanceInMeters = 5f;
    private ThrowableChakram m_chakramInstance;
    /// <summary>
    /// Enemies in range other than Target; GetChakramTargetPositionsOrderedByDistance sorts and
    /// trims this list in place.
    /// </summary>
    private List<AbstractFighter> m_enemiesInsideAttackArea;
    /// <summary>
    /// Waypoints in flight order: the target first, then the nearest other enemies.
    /// </summary>
    private List<Vector3> m_enemiesPositions;
    private GameObject m_fighterOriginalWeapon;
    private Transform m_weaponAnchor;
    /// <summary>
    /// True from start until the throw, so the action can only be interrupted before the chakram
    /// leaves the hand.
    /// </summary>
    private bool m_canBeInterrupted;

    private static readonly int ANIMATOR_SPEED_MODIFIER_HASH = Animator.StringToHash("skillSpeedMod");
    /// <summary>
    /// Raises each waypoint 1.5 units above the cell's position.
    /// </summary>
    private static readonly Vector3 ENEMY_POSITION_VERTICAL_OFFSET = new Vector3(0f, 1.5f, 0f);

    /// <summary>
    /// The weapon anchor must be fetched before ToggleFighterWeapon and InstantiateAndPlaceChakram,
    /// since both read it. ThrowChakram is registered to run on the animation's skill hit event.
    /// The grab particles are cached here so the later Emit on return has them ready.
    /// </summary>
    public override void StartExecutingAction(Action _callback = null)
    {
        base.StartExecutingAction(_callback);
        PlayActionAnim(false);
        FighterEquipment equipment          = Executer.GetComponent<FighterEquipment>();
		m_weaponAnchor                      = equipment.GetItemAnchor(SlotType.LeftWeapon);
		ToggleFighterWeapon(false);
        m_chakramInstance                   = InstantiateAndPlaceChakram(m_chakramPrefab);
        AnimationNotifier animationNotifier = Executer.GetComponent<AnimationNotifier>();
        animationNotifier.RegistreSkillHitCallback(ThrowChakram);
        int area                            = GetArea();
        m_enemiesInsideAttackArea           = GetEnemiesInsideAttackArea(area);
        m_enemiesPositions                  = GetChakramTargetPositionsOrderedByDistance(m_enemiesInsideAttackArea);
        Executer.MyLifeModule.OnKill        += OnExecuterKilled;
        m_canBeInterrupted                  = true;
        ParticleSystemManager.Instance.CacheParticleSystem(m_chakramReturnGrabParticles, false);
    }

    /// <summary>
    /// Restores the speed modifier that ThrowChakram changed, shows the weapon again, destroys the
    /// chakram and unsubscribes from the kill event. It is reached from DelayedEndAction or
    /// OnExecuterKilled.
    /// </summary>
    protected override void EndAction()
    {
        base.EndAction();
        Executer.MyAnimator.SetFloat(ANIMATOR_SPEED_MODIFIER_HASH, 1.0f);
        ToggleFighterWeapon(true);
        Destroy(m_chakramInstance.gameObject);
        Executer.MyLifeModule.OnKill -= OnExecuterKilled;
    }

    private IEnumerator DelayedEndAction()
    {
        // Leaves a short pause after the grab before the action ends.
        yield return new WaitForSeconds(0.2f);
        EndAction();
    }

    public override bool CanBeInterrupted()
    {
        return m_canBeInterrupted;
    }

    /// <summary>
    /// Scores the skill from enemies within the skill area of the executer. No enemies gives
    /// int.MinValue, more than two gives 2, and one or two give 2 if any is below the health
    /// threshold, otherwise 1. Unlike the runtime gathering, the target is not skipped here.
    /// </summary>
    public override int EvaluateWeightForAI(AbstractFighter executer, AbstractFighter target, AbstractFighter triggerTarget, Vector3 position, ActiveSkillSO activeSkill, SkillAIEvaluationTrigger trigger)
    {
        //For now this is meant to be used with executer = AI fighter and target = player fighter

        //Get active skill info
        int level           = ((!executer.HasData()) ? 0 : executer.Data.GetSkillLevel(activeSkill.ID()));
        float area          = activeSkill.GetArea(level);

        bool canBeUsedToKill = false;
        AbstractFighter[] enemies = CombatManager.Instance.GetFighters(!executer.IsPlayer, null, false, true); //true is for exclude player summons as its impossible to do a chakram that dont damage player.
        List<AbstractFighter> enemiesInsideskillArea = new List<AbstractFighter>(enemies.Length);

        for (int i = 0; i < enemies.Length; i++)
        {
            AbstractFighter enemyReached = enemies[i];
            int distance = HexCoord.Distance(enemyReached.GetPoint(), executer.GetPoint());
            if (distance <= area)
            {
                enemiesInsideskillArea.Add(enemyReached);
                if ((enemyReached.MyLifeModule.GetPercentage()) < m_enemyHealthUmbralForAI)
                    canBeUsedToKill = true;
            }
        }

        int enemyCount = enemiesInsideskillArea.Count;
        if (enemyCount == 0)
        {
            return int.MinValue;
        }
        // Traces: three enemies in range give 2; two enemies with one at 0.2 give 2; one enemy at
        // 0.5 gives 1.
        return enemyCount > 2 ? 2 : enemyCount > 0 && enemyCount <= 2 ? (canBeUsedToKill ? 2 : 1) : 0;
    }

    private void ThrowChakram()
    {
        // Unity's overloaded equality reports a destroyed component as null, so an event arriving
        // after destruction does nothing.
        if (this == null)
            return;

        // Unparenting lets the chakram move in world space, independently of the animated hand.
        m_chakramInstance.transform.parent = null; //chakram detach from weapon anchor and start the throw...

        Vector3 chakramReturnFinalPosition;
        Quaternion chakramReturnFinalrotation;

        GetChakramReturnPositionAndRotation(out chakramReturnFinalPosition, out chakramReturnFinalrotation);
        float flyingTime = CalculateFlyingTime(m_referenceTimeFlying, m_enemiesPositions, chakramReturnFinalPosition);

        // A 2 s flight gives speed 0.5, so the animation slows to span the flight; a 0.5 s flight
        // gives 2.
        float animationSpeed = m_referenceTimeFlying / flyingTime;
        Executer.MyAnimator.SetFloat(ANIMATOR_SPEED_MODIFIER_HASH, animationSpeed);
        m_chakramInstance.Throw(m_enemiesPositions, chakramReturnFinalPosition, flyingTime, ChakramPositionReachedCallback);

        SoundManager.Instance.Play3DSound(m_throwSound, m_weaponAnchor.transform.position);
        // Once the chakram is in the air, the action can no longer be interrupted.
        m_canBeInterrupted = false;
    }

    private void ChakramPositionReachedCallback(Vector3 chakramPosition, int positionIndex, bool finalPosition)
    {
        if (this == null)
            return;

        if (!finalPosition)
        {
            // Maps the chakram's world position to its hex cell and looks for an opposing fighter
            // there; an empty cell deals no damage.
            GFFGridCell hitCell = CombatManager.Instance.Grid.GetCell(HexCoord.AtPosition(chakramPosition));
            AbstractFighter enemy = hitCell.GetFighterIfAny(!Executer.IsPlayer);
            if (enemy != null)
            {
                float damage          = Action.value;
                if (positionIndex > 1)
                    damage *= m_damageReductionAfterFirstHit;

                // Damage goes through the enemy's own calculation first; the enemy's current
                // interruptibility is passed on to ApplyDamage.
                float newDamage       = enemy.CalculateDamage(Executer, AttackTypes.SKILL, false, damage);
                bool canBeInterrupted = enemy.CanBeInterrupted();
                enemy.ApplyDamage(Executer, AttackTypes.SKILL, newDamage, false, canBeInterrupted, AbstractFighter.HIT_ANIMATIONS.Front);
                SoundManager.Instance.Play3DSound(m_hitSound, m_weaponAnchor.transform.position);
            }
        }
        else
        {
            // Snaps the chakram back to the anchor and reparents it, so it follows the hand until
            // EndAction destroys it.
            m_chakramInstance.transform.position = m_weaponAnchor.transform.position;
            m_chakramInstance.transform.parent = m_weaponAnchor;
            SoundManager.Instance.Play3DSound(m_grabSound, m_weaponAnchor.transform.position);
            ParticleSystemManager.Instance.Emit(m_chakramReturnGrabParticles, chakramPosition, false);
            StartCoroutine(DelayedEndAction());
        }
    }

    /// <summary>
    /// Reads the skill from the "Skill" context entry and uses level 0 when the executer has no
    /// data. The cast truncates, so an area of 2.7 becomes 2.
    /// </summary>
    private int GetArea()
    {
        ActiveSkillSO activeSkill   = GetContextEntry<ActiveSkillSO>("Skill");
        int level                   = (Executer.HasData()) ? Executer.Data.GetSkillLevel(activeSkill.ID()) : 0;
        int area                    = (int)activeSkill.GetArea(level);
        return area;
    }

    private List<AbstractFighter> GetEnemiesInsideAttackArea(int area)
    {
        // The last argument is false here, so player summons are not excluded as they are in
        // EvaluateWeightForAI.
        AbstractFighter[] enemies = CombatManager.Instance.GetFighters(!Executer.IsPlayer, null, false, false);
        List<AbstractFighter> enemiesInsideskillArea = new List<AbstractFighter>(enemies.Length);

        for (int i = 0; i < enemies.Length; i++)
        {
            AbstractFighter enemyReached = enemies[i];
            // The target is skipped because it is always added separately as the first waypoint.
            if (enemyReached == Target)
                continue;

            int distance = HexCoord.Distance(enemyReached.GetPoint(), Executer.GetPoint());
            if (distance <= area)
                enemiesInsideskillArea.Add(enemyReached);
        }
        return enemiesInsideskillArea;
    }

    private ThrowableChakram InstantiateAndPlaceChakram(ThrowableChakram chakramPrefab)
    {
        ThrowableChakram instance = Instantiate(chakramPrefab, Executer.MyTransform.position, Quaternion.identity);

        // Hides the renderer of the anchor's first child, the weapon the chakram replaces in the
        // hand.
        if (m_weaponAnchor.childCount > 0)
        {
            Transform child = m_weaponAnchor.GetChild(0);
            if (child != null)
                child.GetComponent<Renderer>().enabled = false;
        }

        instance.transform.SetParent(m_weaponAnchor, false);
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localRotation = Quaternion.identity;
        // Points the chakram's forward axis along the anchor's down direction.
        instance.transform.forward = -m_weaponAnchor.up;
        return instance;
    }

    private void ToggleFighterWeapon(bool toggle)
    {
        Transform weaponTransform       = null;
        if (m_weaponAnchor.childCount > 0)
            weaponTransform             = m_weaponAnchor.GetChild(0);
        if (weaponTransform != null)
        {
            // Records the anchor's first child as the original weapon on every call.
            m_fighterOriginalWeapon     = weaponTransform.gameObject;
            Renderer weaponRenderer     = m_fighterOriginalWeapon.GetComponent<Renderer>();
            if (weaponRenderer != null)
                weaponRenderer.enabled  = toggle;
        }

        Transform specialWeaponAnchor   = Executer.Equipment.GetSpecialCharacterItemAnchor(0);
        // The special item anchor is hidden with the weapon and shown again with it.
        if (specialWeaponAnchor != null)
            specialWeaponAnchor.gameObject.SetActive(toggle);
    }

    private List<Vector3> GetChakramTargetPositionsOrderedByDistance(List<AbstractFighter> enemiesInsideAreaExceptTarget)
    {
        List<Vector3> chakramTargetPositions = new List<Vector3>(enemiesInsideAreaExceptTarget.Count + 1);
        // The target is always the first waypoint, whatever its distance.
        Vector3 initialPoint = Target.GetPoint().Position3D() + ENEMY_POSITION_VERTICAL_OFFSET;
        chakramTargetPositions.Add(initialPoint);
        enemiesInsideAreaExceptTarget.Sort(
        delegate (AbstractFighter x, AbstractFighter y)
        {
            // Compares squared distances to the target, but the float difference is cast to int,
            // so distances differing by less than 1 square unit sort as equal; for example, 2.5
            // against 2.0 gives (int)0.5 = 0.
            return (int)((x.transform.position - Target.transform.position).sqrMagnitude - (y.transform.position - Target.transform.position).sqrMagnitude);
        }
    );
        // With 5 other enemies and a limit of 3, this removes the 2 farthest, leaving 4 waypoints
        // including the target.
        if (enemiesInsideAreaExceptTarget.Count > m_maxTargetsLimit)
        {
            enemiesInsideAreaExceptTarget.RemoveRange(m_maxTargetsLimit, enemiesInsideAreaExceptTarget.Count - (m_maxTargetsLimit));
        }

        for (int i = 0; i < enemiesInsideAreaExceptTarget.Count; i++)
        {
            var targetPosition = enemiesInsideAreaExceptTarget[i].GetPoint().Position3D() + ENEMY_POSITION_VERTICAL_OFFSET;
            chakramTargetPositions.Add(targetPosition);
        }
        return chakramTargetPositions;
    }

    private float CalculateFlyingTime(float originalFlyingTime, List<Vector3> enemiesPositions, Vector3 finalPosition)
    {
        float totalDistance = 0;
        // The chakram reports the summed length of its flight sections through the waypoints to
        // the final position.
        m_chakramInstance.CalculateFlyingSectionDistances(enemiesPositions, finalPosition, out totalDistance);
        float flyingTime = (totalDistance * originalFlyingTime) / m_referenceDistanceInMeters;
        flyingTime = Mathf.Clamp(flyingTime, m_minFlyingTime, m_maxFlyingTime);
        return flyingTime;
    }

    private void GetChakramReturnPositionAndRotation(out Vector3 positionToReturn, out Quaternion finalRotation)
    {
        // Jumps the current layer-0 state to 65% normalized time and forces Update(0) so bone
        // transforms refresh. It then reads the weapon anchor's pose there and restores the
        // original time, so the chakram returns to where the hand will be later in the animation.
        AnimatorStateInfo currentAnimatorInfo = Executer.MyAnimator.GetCurrentAnimatorStateInfo((0));
        float currentAnimatorTime = currentAnimatorInfo.normalizedTime;
        Executer.MyAnimator.Play(currentAnimatorInfo.shortNameHash, 0, 0.65f);
        Executer.MyAnimator.Update(0);
        positionToReturn = m_weaponAnchor.position;
        finalRotation = m_weaponAnchor.rotation;
        Executer.MyAnimator.Play(currentAnimatorInfo.shortNameHash, 0, currentAnimatorTime);
        Executer.MyAnimator.Update(0);
    }

    /// <summary>
    /// Death mid-action ends it at once, restoring the weapon and destroying the chakram.
    /// </summary>
    private void OnExecuterKilled(GameObject source)
    {
        EndAction();
    }
}

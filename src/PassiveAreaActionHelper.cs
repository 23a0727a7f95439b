using Settworks.Hexagons;
using UnityEngine;

/// <summary>
/// This helper allows to renew passive states applied to allies or to the executer itself inside a certain area.
/// </summary>
public partial class PassiveAreaActionHelper : MonoBehaviour
{
    public AbstractFighter Executer { get; private set; }
    public PassiveSkillSO Skill { get; private set; }
    private int m_skillLevel;
    private float skillArea;
    private bool skillApplyToAllies;
    private HexCoord cachedPosition;
    private SkillsManager skillsManager;

    private void Initialize(int level)
    {
        // Allow the skill to be applied to allies in case the skill target is correct.
        SkillTarget t = this.Skill.skillTarget;

        // Other targets leave skillApplyToAllies at its default value.
        if (t == SkillTarget.ALL || t == SkillTarget.SOME_ALLY)
            skillApplyToAllies = true;

        // The values obtained by the skill are stored to know where must be applied.
        this.m_skillLevel = level;
        skillArea = Skill.GetArea(m_skillLevel);

        // The skill manager needed as restarts are managed there.
        skillsManager = CombatManager.Instance.SkillsManager;

        // The skill needs to wait until the combat is already initialized to start operating.
        if (CombatManager.Instance.Initialized)
            Check(true);

        CombatManager.Instance.OnFighterAdded += CombatManager_Instance_OnFighterAdded;
    }

    /// <summary>
    /// Creates a PassiveAreaActionHelper to the executer that will mage the passive state of the skill.
    /// </summary>
    /// <param name="_executer">The executer of the skill and the one that will create the helper.</param>
    /// <param name="_skill">The skill passive used for the card.</param>
    public static void CreatePassiveAreaActionHelper(AbstractFighter _executer, PassiveSkillSO _skill)
    {
        // Fighters without data use level 0.
        int skillLevel = !_executer.HasData() ? 0 : _executer.Data.GetSkillLevel(_skill.ID());
        CreatePassiveAreaActionHelper(_executer, _skill, skillLevel);
    }

    public static void CreatePassiveAreaActionHelper(AbstractFighter _executer, PassiveSkillSO _skill, int skillLevel)
    {
        // The helper lives on the executer's object, so it is removed along with the executer.
        PassiveAreaActionHelper helper = _executer.gameObject.AddComponent<PassiveAreaActionHelper>();

        helper.Executer = _executer;
        helper.Skill = _skill;
        helper.Initialize(skillLevel);
    }

    private void OnDestroy()
    {
        if (CombatManager.Instance != null)
        {
            // The instance may already be gone during scene teardown.
            CombatManager.Instance.OnFighterAdded -= CombatManager_Instance_OnFighterAdded;
        }
    }

    private void CombatManager_Instance_OnFighterAdded(AbstractFighter _fighter, bool _isPlayer)
    {
        //We need to check again to update passive states
        Check(true);
    }

    private void Update()
    {
        // Runs each frame but does nothing unless the current step's fighter moved.
        Check();
    }

    private void Check(bool _force = false)
    {
        // Follows the fighter whose step is running, since only it can be moving.
        AbstractFighter holder = CombatManager.Instance.TurnsManager.StepTarget as AbstractFighter;

        if (holder == null)
            holder = Executer;

        if (holder == null)
            return;

        // The cached position is shared across fighters, so a change of step holder at another
        // point also counts as movement.
        if (!_force && holder.GetPoint() == cachedPosition)
            return;

        cachedPosition = holder.GetPoint();

        if (!_force && holder != Executer)
        {
            // A moving fighter other than the executer only gets the passive if it ends up within
            // the skill area.
            int distance = HexCoord.Distance(Executer.GetPoint(), holder.GetPoint());
            if (distance <= skillArea)
            {
                skillsManager.ApplyPassiveSkill(Skill, Executer, m_skillLevel, holder);
            }
        }
        else
        {
            int distance;

            // When the executer moves or the check is forced, the list is checked again around the
            // executer's position.
            foreach (AbstractFighter ally in CombatManager.Instance.GetFighters(Executer.IsPlayer && skillApplyToAllies))
            {
                distance = HexCoord.Distance(Executer.GetPoint(), ally.GetPoint());

                if (distance <= skillArea)
                {
                    skillsManager.ApplyPassiveSkill(Skill, Executer, m_skillLevel, ally);
                    // Above an area of 1 that call reaches every fighter in range, so it is made
                    // once; up to 1 it reaches only this fighter, so each one in range gets it.
                    if (skillArea > 1)
                        break;
                }
            }
        }
    }
}

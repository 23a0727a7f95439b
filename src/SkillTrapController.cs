/*
 * A skill trap placed by a fighter. InstanceTrap spawns it on a hex cell, stores the executer and
 * damage settings, and sets its visibility: the player's traps show with particles and a sound,
 * while others are shown or hidden according to m_hideForEnemies. OnTriggerEnter filters who can
 * set it off, and GladiatorEnteredTrap reveals a hidden trap, applies the base effect, may end the
 * victim's step, counts a use and removes the trap.
 */
using UnityEngine;

public partial class SkillTrapController : TrapController
{
    public GameObject m_instanciateParticles;
    public MaterialPropertyBlock m_materialPropertyBlock;

    private AbstractFighter m_executer;
    private AbstractFighter m_fighterTrapped;
    private bool m_fireFriend;
    private bool m_hideForEnemies;
    private bool m_interruptEnemyStep;
    private GameObject m_particlesWhenShowTrapToEnemies;
    private bool m_trapHasBeenDetected;
    private Renderer m_trapVisualMesh;

    public AbstractFighter Executer { get { return m_executer; } }

    public bool TrapHasBeenDetected { get { return m_trapHasBeenDetected; } }

    public static SkillTrapController InstanceTrap(SkillTrapController skillTrapPrefab, AbstractFighter executer, float damageModifier, DamageCondition.DamageConditionSerializable damageConditionModifier, Settworks.Hexagons.HexCoord hexCoord, Quaternion rotation)
    {
        SkillTrapController instance = Instantiate(skillTrapPrefab, GFFExtensionMethods.Position3D(hexCoord), rotation);
        instance.m_materialPropertyBlock = new MaterialPropertyBlock();

        // The property block is read from the mesh renderer here and written back just before
        // returning.
        instance.m_trapVisualMesh.GetPropertyBlock(instance.m_materialPropertyBlock);

        instance.m_executer = executer;

        instance.damageModifier = damageModifier;

        if (damageConditionModifier != null)
        {
            // Without a modifier, the damageCondition already on the instance is kept.
            instance.damageCondition = damageConditionModifier.Copy();
        }

        if(executer.IsPlayer)
        {
            instance.m_trapVisualMesh.gameObject.SetActive(true);

            ParticleSystemManager.Instance.Emit(instance.m_instanciateParticles, instance.transform.position, true);
            SoundManager.Instance.Play3DSound(instance.trapEnabledSound, instance.transform.position);
        }
        else
        {
            // A hidden trap stays invisible until a fighter enters it, which shows it in
            // GladiatorEnteredTrap.
            if(instance.m_hideForEnemies)
            {
                instance.m_trapVisualMesh.gameObject.SetActive(false);
            }
            else
            {
                instance.m_trapVisualMesh.gameObject.SetActive(!instance.m_hideForEnemies);
            }
        }

        instance.m_trapVisualMesh.SetPropertyBlock(instance.m_materialPropertyBlock);
        return instance;
    }

    protected override AbstractFighter GladiatorEnteredTrap()
    {
        if (m_hideForEnemies && !m_trapHasBeenDetected)
        {
            ParticleSystemManager.Instance.Emit(m_particlesWhenShowTrapToEnemies, transform.position, true);
            m_trapHasBeenDetected = true;
            m_trapVisualMesh.gameObject.SetActive(true);
        }

        AbstractFighter fighterTrapped = base.GladiatorEnteredTrap();

        // The step is cut short only for fighters that neither dodge nor avoid traps.
        if (m_interruptEnemyStep && !fighterTrapped.DodgeTrap && !fighterTrapped.AvoidTraps)
        {
            fighterTrapped.EndStep();
            GFFLabelManager.Instance.ShowInterrumptedLabel(fighterTrapped.MyTransform);
        }

        damageCondition.IncreasesUses();

        DestroyTrap();
        return fighterTrapped;
    }

    void DestroyTrap()
    {
        // The cell reverts to a normal cell at once, while the object itself lingers for one
        // second.
        cell.ConfigureCellAsType(GFFGridCell.CellTypes.NORMAL);
        Destroy(gameObject, 1f);
    }

    protected override void OnTriggerEnter(Collider collider)
    {
        m_fighterTrapped = collider.GetComponent<AbstractFighter>();

        // With friendly fire, every collider goes to the base handler, skipping the side check.
        if (m_fireFriend)
        {
            base.OnTriggerEnter(collider);
            return;
        }

        if (m_fighterTrapped == null)
        {
            return;
        }

        // Fighters on the executer's own side never set the trap off.
        if (m_executer.IsPlayer == m_fighterTrapped.IsPlayer)
        {
            return;
        }

        if (alwaysEnabled)
        {
            GladiatorEnteredTrap();
            return;
        }

        // When not always enabled, the trap plays its Hit animation if enabled, and canBeEnabled
        // is cleared in both cases.
        if (trapEnabled)
        {
            GetComponent<Animator>().SetTrigger("Hit");
        }
        canBeEnabled = false;
    }
}

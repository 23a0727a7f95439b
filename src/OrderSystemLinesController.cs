using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages an order registered line feedback
/// </summary>
public partial class OrderSystemLinesController : MonoBehaviour
{
    public NewCombatHud combatUI;
    public bool createLineWhenOrderIsAdded;
    public Dictionary<AbstractFighter, SkillLineController> existingLines = new Dictionary<AbstractFighter, SkillLineController>();
    private ParticleSystem m_orderRegisteredExecuterParticlesInstance;
    private ParticleSystem m_orderRegisteredExecuterParticlesPrefab;
    private AudioClip m_orderRegisteredSound;
    private GameObject m_orderRegisteredTargetParticles;
    public bool persistentLine;
    public float timeToHideLine;

    /// <summary>
    /// Initialize controller
    /// </summary>
    /// <param name="_combatUI"></param>
    public void Initialize(NewCombatHud _combatUI)
    {
        combatUI = _combatUI;
        // One shared emitter instance is reused for every order, moved and re-aimed before each
        // single burst.
        m_orderRegisteredExecuterParticlesInstance = Instantiate(m_orderRegisteredExecuterParticlesPrefab);

        // Two separate handlers hang off the same turn event: one builds lines, the other sets
        // their alpha. Each needs its own unsubscribe in OnDestroy.
        TurnsManager.OnTurnStepStarts += TurnsManager_OnTurnStepStarts;
        
        SoftOrderSystem.NewOrderRegistered += SoftOrderSystemRegisterNewOrder;
        SoftOrderSystem.OrderRemoved += SoftOrderSystem_OrderRemoved;

        TurnsManager.OnTurnStepStarts += TurnsManagerOnOnTurnStepStarts;

        // Caches the target particles in advance so Emit can play them by reference at any
        // position.
        ParticleSystemManager.Instance.CacheParticleSystem(m_orderRegisteredTargetParticles, false);
    }

    /// <summary>
    /// Static events hold this object alive and would call into a destroyed component if not
    /// removed here.
    /// </summary>
    private void OnDestroy()
    {
        SoftOrderSystem.NewOrderRegistered -= SoftOrderSystemRegisterNewOrder;
        SoftOrderSystem.OrderRemoved -= SoftOrderSystem_OrderRemoved;
        TurnsManager.OnTurnStepStarts -= TurnsManagerOnOnTurnStepStarts;
        TurnsManager.OnTurnStepStarts -= TurnsManager_OnTurnStepStarts;
    }

    /// <summary>
    /// Called on turn step start- creates the line feedback
    /// </summary>
    /// <param name="_target"></param>
    private void TurnsManager_OnTurnStepStarts(ITurnTarget _target)
    {
        AbstractFighter fighter = _target as AbstractFighter;

        if (_target == null)
            return;

        //Don't create a new line if it's a persistent line
        if (persistentLine)
            return;

        // The marker fetched here is not used further down this method.
        FighterWorldMarker marker = combatUI.GetFighterMarker(fighter, false);

        SoftOrderSystem softOrderSys = CombatManager.Instance.SoftOrderSystem;

        SoftOrderSystem.OrderData order = null;

        // A line is drawn only for a fighter that already holds an order when its turn step
        // starts.
        if (softOrderSys.HasOrder(fighter, out order))
        {
            CreateLine(fighter, order);
        }
    }

    /// <summary>
    /// Called when an order is registered = creates a particles of a wave crossing the target
    /// </summary>
    /// <param name="_fighter"></param>
    /// <param name="_order"></param>
    private void SoftOrderSystemRegisterNewOrder(AbstractFighter _fighter, SoftOrderSystem.OrderData _order)
    {
        //get the position of the target
        Vector3 targetPosition = _order.GetLocation().Position3D() + Vector3.up * 0.2f;

        //Play the "Target particles" on the target
        ParticleSystemManager.Instance.Emit(m_orderRegisteredTargetParticles, targetPosition, false);

        // Sound plays for every registered order, whether or not a line is created.
        SoundManager.Instance.Play2DSound(m_orderRegisteredSound, SoundManager.SoundMangerAudiomixers.SFX);

        //om the emitter - set the forward and the position
        if (_fighter != null)
        {
            if (_order.Enemy != null)
            {
                Vector3 emitterForward = _order.Enemy.transform.position - _fighter.transform.position;

                // The emitter faces from the ordering fighter toward the enemy, so the wave travels across
                // to the target.
                m_orderRegisteredExecuterParticlesInstance.transform.forward = emitterForward;
            }

            m_orderRegisteredExecuterParticlesInstance.transform.position = _fighter.transform.position + Vector3.up * 0.3f;

            m_orderRegisteredExecuterParticlesInstance.Emit(1);
        }

        //if this order made by the player - create a line
        if (createLineWhenOrderIsAdded && _fighter != null && _fighter.IsPlayer)
            CreateLine(_fighter, _order);
    }

    /// <summary>
    /// Called when an order is removed- will hide the line if it exists
    /// </summary>
    /// <param name="_order"></param>
    private void SoftOrderSystem_OrderRemoved(SoftOrderSystem.OrderData _order, bool otherOrderAdded)
    {
        //Remove the order- this will destroy (with tweening) the created line for the fighter
        SkillLineController lineController = null;

        // Only persistent lines are stored in the dictionary, so non-persistent lines are left to
        // their own timed destroy.
        if (existingLines.TryGetValue(_order.Fighter, out lineController))
        {
            // Zero delay hides the line at once while still going through its tweened destroy.
            lineController.AutoDestroy(0);
            existingLines.Remove(_order.Fighter);
        }
    }

    /// <summary>
    /// Change lines' alpha depending on whether the current player has the line or not
    /// </summary>
    /// <param name="_target"></param>
    private void TurnsManagerOnOnTurnStepStarts(ITurnTarget _target)
    {
        // A null or non-fighter target matches no key, so every line drops to 0.25.
        AbstractFighter fighter = _target as AbstractFighter;

        //Change the existing lines alpha so the current player line will be 1 and all other lines for the same order - will be 0.25
        foreach (KeyValuePair<AbstractFighter, SkillLineController> kvp in existingLines)
        {
            //Change the line of the current target to have an "alphaVal" of 1 and all other ones, 0.25
            if (kvp.Key == fighter)
            {
                kvp.Value.ChangeAlpha(1);
                continue;
            }

            kvp.Value.ChangeAlpha(0.25f);
        }
    }

    /// <summary>
    /// Creates the line 
    /// </summary>
    /// <param name="_fighter"></param>
    /// <param name="_order"></param>
    private void CreateLine(AbstractFighter _fighter, SoftOrderSystem.OrderData _order)
    {
        //Who the line should connect from
        FighterWorldMarker fighterOrigin = combatUI.GetFighterMarker(_fighter, true);

        //the line destination
        FighterWorldMarker target = null;

        //A controller to control the created line
        SkillLineController controller = null;

        //If it's an enemy destination
        if (_order.OrderType == OrderTargetType.Enemy)
        {
            target = combatUI.GetFighterMarker(_order.Enemy, true);
            // The line takes the ordering fighter's marker colour. Non-enemy order types give no
            // controller and draw nothing.
            controller = combatUI.CreateLineFeedback(target, _fighter, fighterOrigin.neutralVars.color, false);
        }

        if (controller == null)
            return;

        //if the line sould be persistent- save the controller to a dic
        if (persistentLine)
        {
            //if the dic should have this fighter- destroye him first
            if (existingLines.ContainsKey(_fighter))
            {
                // Destroyed outright, not tweened, so a fighter never shows two lines at once.
                Destroy(existingLines[_fighter].gameObject);
                existingLines.Remove(_fighter);
            }

            existingLines.Add(_fighter, controller);
            // Persistent lines stay until the order is removed or replaced.
            controller.CancelAutoDestroy();
        }
        else
        {
            //Auto destroy the line
            controller.AutoDestroy(timeToHideLine);
        }
    }
}

/*
 * Heals the target of a passive action by a fraction of the executer's maximum life. The heal only
 * happens when the target is below full health, and it shows the skill icon on a life label. The
 * action ends in the same call.
 */
using System;
using UnityEngine;

public class AddHealthPassiveAction : PassiveActionController
{
    public GameObject specialParticleSystem;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void StartExecutingAction(Action _callback)
    {
        base.StartExecutingAction(_callback);
        float healthQuantity = GetHealthQuantity();
        // When the target is at full health, no label, particles or heal happen, but EndAction
        // still runs.
        if (Target.MyLifeModule.GetPercentage() < 1)  // Fighter is below max health
        {
            GFFLabelManager.Instance.SetNextImageForLabel(Target.transform, this.PassiveSkillSO.spriteIcon, GFFLabelManager.NextLabelImageType.LIFE);
            if (this.specialParticleSystem != null)
                ParticleSystemManager.Instance.Emit(specialParticleSystem, Executer.transform.position, true);
            Target.MyLifeModule.AddLife(healthQuantity);
        }
        EndAction();
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override string GetReadableEffect(bool _positive)
    {
        if (_positive)
            return string.Empty;
        return "SKIP_LABEL";
    }
    
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private float GetHealthQuantity() {
        // The fraction comes from the executer's maxLife, not the target's: a value of 0.2 with a
        // maxLife of 500 gives 100.
        return Action.value * Executer.MyLifeModule.maxLife;
    }
}

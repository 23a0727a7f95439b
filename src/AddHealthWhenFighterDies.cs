/*
 * Heals the executer each time another fighter dies, by listening to the static
 * AbstractFighter.OnKilled event from the start of the action until the object is destroyed. With
 * allies set to true it reacts to deaths on the executer's own side, and with false to deaths on
 * the opposing side. Banners never trigger it. The heal is a fraction of the executer's maxLife,
 * and Refresh(true) follows each heal. The action ends when the executer itself is the one killed,
 * or when it is already dead as another death arrives.
 */
using System;
using UnityEngine;

public partial class AddHealthWhenFighterDies : PassiveActionController
{
    public bool allies = true;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    public override void StartExecutingAction(Action _callback) {
        base.StartExecutingAction(_callback);
        //CALLBACK
        AbstractFighter.OnKilled += AbstractFighter_OnKilled;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void OnDestroy() {
        //CALLBACK
        AbstractFighter.OnKilled -= AbstractFighter_OnKilled;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private void AbstractFighter_OnKilled(AbstractFighter _killedFighter) {
        // These two checks run before the banner and team filters, so the executer's own death
        // ends the action rather than healing it.
        if (_killedFighter == Executer)
        {
            EndAction();
            return;
        }
        if (Executer.IsDead())
        {
            EndAction();
            return;
        }
        if (_killedFighter.IsBanner)
            return;
        bool sameTeam = _killedFighter.IsPlayer == Executer.IsPlayer;
        // This is the same as sameTeam == allies. For example, with allies false, an enemy dying
        // (sameTeam false) triggers the heal.
        if ((sameTeam && allies) || (!sameTeam && !allies))
        {
            // Only the label depends on missing health. AddLife and Refresh run even at full
            // health.
            if (Executer.MyLifeModule.GetPercentage() < 1)  // Fighter is below max health
            {
                GFFLabelManager.Instance.SetNextImageForLabel(Executer.transform, this.PassiveSkillSO.spriteIcon, GFFLabelManager.NextLabelImageType.LIFE);
            }
            float healthQuantity = GetHealthQuantity();
            Executer.MyLifeModule.AddLife(healthQuantity);
            Refresh(true);
        }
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
        return Action.value * Executer.MyLifeModule.maxLife;
    }
}

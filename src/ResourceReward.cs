/*
 * A resource-type reward asset that grants its resource through GFFResourcesManager and, in two of
 * its three apply methods, reports the grant to EventTracker with a context string. Each apply
 * method takes the quantity from the RewardCollection passed in, and the icon and sound are looked
 * up from the manager by resource type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using System.Runtime.CompilerServices;



public class ResourceReward : RewardSO
{
    public ResourceTypes resourceType;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override void ApplyReward(RewardCollection _reward, string _context, bool _isSavings = false)
    {
        GFFResourcesManager.Instance.TryAdd(resourceType, _reward.quantity, null, _isSavings);
        EventTracker.Instance.RegisterResourceFromReward(_reward, _context);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ApplyRewardWithParticleEffects(RewardCollection _reward, Transform _source, string _context, bool _isSavings = false)
    {
        GFFResourcesManager.Instance.TryAdd(resourceType, _reward.quantity, _source, _isSavings);
        EventTracker.Instance.RegisterResourceFromReward(_reward, _context);
    }

    /// <summary>
    /// This overload neither records the reward with EventTracker nor passes a savings flag.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ApplyRewardWithParticleEffects(RewardCollection _reward, Transform _source)
    {
        GFFResourcesManager.Instance.TryAdd(resourceType, _reward.quantity, _source);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override Sprite GetSprite()
    {
        return GFFResourcesManager.Instance.GetResourceIcon(resourceType).sprite;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override AudioClip GetAudioClip()
    {
        return GFFResourcesManager.Instance.GetResourceOption(resourceType).sound;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string GetResourcesPath()
    {
        // The asset's own name serves as its resources path.
        return this.name;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    public override string CanApplyReward(RewardCollection _reward, bool _force)
    {
        string error = null;

        float maxCapacityDiff = GFFResourcesManager.Instance.GetCapacityDiff(resourceType, _reward.quantity);

        if (maxCapacityDiff < 0)
        {
            if (Mathf.Abs(maxCapacityDiff) != _reward.quantity)
            {
                if (_force)
                {
                    return error;
                }
            }

            string localizedResource = RebornLocalization.Get("_" + resourceType);

            error = RebornLocalization.Get(
                "RESOURCE_MAX_CAPACITY_ERROR",
                localizedResource);
        }

        return error;
    }
}

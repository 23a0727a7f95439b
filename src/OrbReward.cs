/*
 * Applying an orb reward adds its quantity to the orb stock keyed by color and size and reports it
 * to the event tracker. Orb rewards are never blocked, and the resources path uses the asset's
 * name under Orbs/.
 */
using UnityEngine;

public partial class OrbReward : RewardSO
{
    public override Sprite GetSprite()
    {
        return OrbManager.Instance.GetSprite(orbColor, orbSize);
    }

    public override AudioClip GetAudioClip()
    {
        return OrbManager.Instance.orbSound;
    }

    public override void ApplyReward(RewardCollection _reward, string _context, bool _isSavings = false)
    {
        OrbManager.Instance.Add(OrbManager.GetKey(orbColor, orbSize), _reward.quantity, null);
        EventTracker.Instance.RegisterResourceFromReward(_reward, _context);
    }

    public override string GetResourcesPath()
    {
        return "Orbs/" + name;
    }

    public override string CanApplyReward(RewardCollection _reward, bool _force)
    {
        return null;
    }
    
    public override string ToString()
    {
        // Yields the color and size names separated by a space.
        return string.Format( string.Format( "{0} {1}", orbColor, orbSize ) );
    }
}

/*
 * Abstract asset base for reward kinds. Subclasses supply apply, applicability check, audio and
 * resources path. The base holds a sprite, a key and a store-as-pending flag.
 */
using UnityEngine;

public abstract class RewardSO : ScriptableObject
{
    [SerializeField] private Sprite sprite;

    public string key;

    /// <summary>
    /// Defaults to false. Subclasses may set it, and RewardCollection reads it for unclaimed
    /// rewards.
    /// </summary>
    protected bool storeAsPendingIfErrorExist = false;

    public abstract void ApplyReward(RewardCollection _reward, string _context, bool _isSavings = false);
    public abstract string CanApplyReward(RewardCollection _reward, bool _force = false);

    public virtual Sprite GetSprite()
    {
        return sprite;
    }

    public bool StoreAsPendingIfErrorExist()
    {
        return storeAsPendingIfErrorExist;
    }

    public abstract AudioClip GetAudioClip();

    public abstract string GetResourcesPath();
}

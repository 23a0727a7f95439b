using UnityEngine;

public partial class FreezeParticleSystem : MonoBehaviour
{
    /// <summary>Seconds into the effect at which it is held.</summary>
    public float timeToFreeze;

    void Start()
    {
        var ps = GetComponent<ParticleSystem>();
        // Advances the effect to timeToFreeze seconds, including children, then holds it there.
        ps.Simulate(timeToFreeze, true);
        ps.Pause(true);
    }
}

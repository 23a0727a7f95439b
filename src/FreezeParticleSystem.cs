using UnityEngine;

public partial class FreezeParticleSystem : MonoBehaviour
{
    void Start()
    {
        var ps = GetComponent<ParticleSystem>();
        // Advances the effect to timeToFreeze seconds, including children, then holds it there.
        ps.Simulate(timeToFreeze, true);
        ps.Pause(true);
    }
}

/*
 * Resizes a fighter, slows its animator as it grows, and shakes the combat camera on each footstep
 * when the scale is at least 1.5.
 */
using UnityEngine;

public partial class FighterScaleHelper : MonoBehaviour
{
    public float defaultScale = 1f;
    private AbstractFighter fighter;
    private bool bigEnemy;
    private FloorMarksAndShadows floorAndMarks;

    public void Initialize(AbstractFighter _fighter)
    {
        Initialize(_fighter, defaultScale);
    }

    public void Initialize(AbstractFighter _fighter, float _scale)
    {
        fighter = _fighter;

        transform.localScale = Vector3.one * _scale;

        bigEnemy = _scale >= 1.5f;

        // InverseLerp clamps t to 0..1, so speed runs from 1 at scale 1 or less down to 0.7 at
        // scale 2 or more; scale 1.5 gives t 0.5 and speed 0.85.
        float t = Mathf.InverseLerp(1f, 2f, _scale);

        fighter.MyAnimator.speed = Mathf.Lerp(1f, 0.7f, t);

        // The fighter must carry a FloorMarksAndShadows component, or the subscription below
        // throws.
        floorAndMarks = fighter.GetComponent<FloorMarksAndShadows>();
        floorAndMarks.OnStep += FloorAndMarks_OnStep;
    }

    private void OnDisable()
    {
        if (floorAndMarks != null)
        {
            floorAndMarks.OnStep -= FloorAndMarks_OnStep;
        }
    }

    private void FloorAndMarks_OnStep()
    {
        if (bigEnemy)
        {
            var noiseAndShake = CombatManager.Instance.CombatCamera.noiseAndShake;
            noiseAndShake.Shake(0.2f, 1.5f, Vector3.down);
        }
    }
}

/*
 * Maps weapon power relative to level power onto a curve input: power 15 at level power 10 gives x
 * = 0.5, and equal powers give 0.
 */
using UnityEngine;
using AdvancedInspector;

public partial class WeaponRandomChooserTest : MonoBehaviour
{
    public AnimationCurve curve = new AnimationCurve();
    public float evaluatedWeaponPower;
    public float levelPower = 1f;

    [Inspect]
    void EvaluateCurve()
    {
        float _xEval = evaluatedWeaponPower / levelPower - 1;
        float _evaluation = curve.Evaluate(_xEval);
    }
}

using UnityEngine;
using NaughtyAttributes;
using AdvancedInspector;

public partial class WeaponRandomChooserTest : MonoBehaviour
{
    [Inspect]
    void EvaluateCurve()
    {
        // Equal to levelPower gives 0 and double gives 1.
        float _xEval = evaluatedWeaponPower / levelPower - 1;
        float _evaluation = curve.Evaluate(_xEval);
    }
}

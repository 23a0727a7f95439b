/*
 * Asset that stores a single Gradient so it can be shared.
 */
using UnityEngine;

public class GradientSO : ScriptableObject {
    public Gradient gradient;
}

using UnityEngine;

/// <summary>
/// Subclasses return a value in the normalized range for limiters to read.
/// </summary>
public abstract class AbstractLimiterBehaviour : ScriptableObject
{
    /// <summary>
    /// Retrieve the Normalized Value from a Normalized Limiter
    /// </summary>
    /// <returns>The Normalized Value</returns>
    public abstract float GetNormalizedValue();
}

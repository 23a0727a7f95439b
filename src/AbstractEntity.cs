using UnityEngine;
using System.Runtime.CompilerServices;

/// <summary>
/// Common base for scene entities that tasks target or come from: each has an id and a limit of
/// tasks it runs at once.
/// </summary>
public abstract class AbstractEntity : MonoBehaviour
{
    public abstract string GetId();

    public abstract int GetMaxActivesTasks();
}

using UnityEngine;
using Unity;
using System.Runtime.CompilerServices;

/// <summary>
/// Common base for scene entities; declares no members of its own.
/// </summary>
public abstract class AbstractEntity : MonoBehaviour
{
}

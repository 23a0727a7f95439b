/*
 * Declares an empty abstract component type for other components to derive from.
 */
using UnityEngine;

public abstract class TaskOutcome : MonoBehaviour
{
}

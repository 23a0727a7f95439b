

/*
 * Declares an empty MonoBehaviour component with no fields or behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

#pragma warning disable

public class ChallangeAndChestWorlmapTester : MonoBehaviour
{
}

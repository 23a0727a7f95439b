/*
 * An empty component class that declares no fields or methods.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.UI;

public class ModuleCustomizationSetColors : MonoBehaviour
{
}

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Declares a window type that adds nothing to GFFWindow.
/// </summary>
public class HeroesTutorialWindow : GFFWindow { }

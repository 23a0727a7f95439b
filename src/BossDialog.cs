using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Uses all Dialog behaviour unchanged.
/// </summary>
public partial class BossDialog : Dialog
{
}

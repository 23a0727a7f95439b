using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// GFF empty slot.
/// </summary>
public partial class GFFEmptySlot : GFFSlotUI
{
    /// <summary>
    /// Lock image and text are shown only when isLocked is true; the text is set in both cases.
    /// </summary>
    public void Initialize(bool isLocked, string _text)
    {
        LockStatus(isLocked);
        unlockAtLvlTxt.text = _text;
    }

    /// <summary>
    /// Shows or hides the lock image and the unlock level text.
    /// </summary>
    public void LockStatus (bool _status)
	{
		lockImg.gameObject.SetActive (_status);
        unlockAtLvlTxt.gameObject.SetActive (_status);
	}
}

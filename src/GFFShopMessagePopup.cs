using DG.Tweening;
using UnityEngine;

/// <summary>
/// Message popup with animtion for gfflows
/// </summary>
public partial class GFFShopMessagePopup : BravoShopMessagePopup
{
    /// <summary>
    /// Open the PopUp with animation
    /// </summary>
    /// <param name="_message"></param>
    public override void Open(string _message)
    {
        base.Open(_message);
        // Starts the message 2000 units to the left, then slides it to x = 0 over 0.5 s.
        var x = messageTr.localPosition;
        x.x = -2000f;
        messageTr.localPosition = x;
        messageTr.DOLocalMoveX(0f, 0.5f).SetEase(Ease.OutExpo);
    }

    /// <summary>
    /// Close the PopUp after X seconds
    /// </summary>
    /// <param name="_message"></param>
    public override void Close(string _message, float _delay)
    {
        if (!string.IsNullOrEmpty(_message))
        {
            if(!gameObject.activeSelf)
            {
                // Opening takes 0.5 s to slide in, so the delay grows by 0.5 s and the message
                // stays visible for the full requested time.
                Open(_message);
                _delay += 0.5f;
            }
            else
            {
                LocalizeMessage(_message);
            }
        }
        
        // The slide-out runs only when the popup is active; Hide is called once the 0.5 s exit
        // tween finishes.
        if (gameObject.activeSelf)
        {
            messageTr.DOLocalMoveX(2000f, 0.5f).SetDelay(_delay).SetEase(Ease.InExpo).OnComplete(Hide);
        }

    }

}

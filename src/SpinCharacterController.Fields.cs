using UnityEngine;

public partial class SpinCharacterController
{
    public enum SpinCharaceterAdvice
    {
        TRY_AGAIN,
        START_PLAY,
        SPIN_AGAIN,
        END_MINIGAME,
        SWIPE_TUTO
    }
}

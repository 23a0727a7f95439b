using UnityEngine;

public partial class GladiatorOffersWindowConsumables
{
    private enum State
    {
        NONE,
        HEALTH,
        EXP,
        TRAINING
    }
}

using UnityEngine;

public partial class RewardButton
{
    public delegate void OpenStore();
}

using UnityEngine;

public partial class StageInfoWindow
{
    public delegate void OnStageInfoWindowOpen();
}
